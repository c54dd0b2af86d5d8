/*
 * Displays the weekly competition's remaining time string from FirebaseController. A localized
 * prefix is added when m_IsPrefixApplied is set. The current value is applied in OnEnable and in
 * Start, and after that on each change event while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class WeeklyCompetitionRemaininTimeObserver : MonoBehaviour {

    [SerializeField]
    private string m_PrefixTextKey;
    [SerializeField]
    private bool m_IsPrefixApplied = false;
    /// <summary>
    /// This field is the target that is written; the Text required on this object is not fetched.
    /// </summary>
    [SerializeField]
    private Text m_ReamainingText;

    private void OnEnable()
    {
        FirebaseController.OnWeeklyCompetitionRemainingTimeChanged += FirebaseController_OnWeeklyCompetitionRemainingTimeChanged;
        FirebaseController_OnWeeklyCompetitionRemainingTimeChanged(FirebaseController.Instance.WeeklyCompetitionRemainingTime);
    }

    private void Start()
    {
        FirebaseController_OnWeeklyCompetitionRemainingTimeChanged(FirebaseController.Instance.WeeklyCompetitionRemainingTime);
    }

    private void OnDisable()
    {
        FirebaseController.OnWeeklyCompetitionRemainingTimeChanged -= FirebaseController_OnWeeklyCompetitionRemainingTimeChanged;
    }

    private void FirebaseController_OnWeeklyCompetitionRemainingTimeChanged(string remainingTime)
    {
        if(m_IsPrefixApplied)
        {
            // With prefix translation P and time T the label reads "P : T".
            m_ReamainingText.text = string.Format("{0} : {1}", I2.Loc.LocalizationManager.GetTranslation(m_PrefixTextKey), remainingTime);
        }
        else
        {
            // Without the prefix the string is shown exactly as received.
            m_ReamainingText.text = remainingTime;
        }
    }
}
