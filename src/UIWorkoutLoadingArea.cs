/*
 * A loading overlay shown before a workout starts. ShowLoading makes the canvas group visible and
 * interactive, tints the fill image by workout type, and fills it over a random duration. When the
 * fill completes, it raises OnWorkoutPreparetionDone and hides itself, resetting the fill to zero.
 * The workout type it reports is the one last received from UIWorkoutItemButton's click event, not
 * the parameter passed to ShowLoading.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIWorkoutLoadingArea : MonoBehaviour
{
    [SerializeField] private CanvasGroup m_canvasGroup;

    [SerializeField] private Image m_FillingImage;

    /// <summary>
    /// Indexed by (int)WorkoutTypes, with one colour per workout type.
    /// </summary>
    [SerializeField] private Color[] fillColors;

    [SerializeField]
    private Ease m_EaseType = Ease.OutSine;

    private WorkoutTypes selectedWorkout;

    private float animationTime = 3f;
    private float minTime = 1f;
    private float maxTime = 4f;

    public static event Action<WorkoutTypes> OnWorkoutPreparetionDone = delegate { };

    void OnEnable()
    {
        UIWorkoutItemButton.OnItemClicked += SetWorkoutItem;
    }

    void OnDisable()
    {
        UIWorkoutItemButton.OnItemClicked -= SetWorkoutItem;
    }

    void SetWorkoutItem(WorkoutTypes type)
    {
        selectedWorkout = type;
    }


    public void ShowLoading(WorkoutTypes workoutType)
    {
        ShowCanvas();

        // Random.Range with float bounds returns a value from 1 to 4 seconds inclusive, replacing
        // the default of 3.
        animationTime = UnityEngine.Random.Range(minTime, maxTime);

        Debug.LogWarning("animationTime " + animationTime);
        m_FillingImage.color = fillColors[(int)workoutType];
        m_FillingImage.DOFillAmount(1, animationTime)
                .OnComplete(OnFillingComplete)
                .SetEase(m_EaseType);
    }

    void OnFillingComplete()
    {

        OnWorkoutPreparetionDone(selectedWorkout);
        HideCanvas();
    }

    void HideCanvas()
    {
        m_canvasGroup.alpha = 0f;
        m_canvasGroup.interactable = false;
        m_canvasGroup.blocksRaycasts = false;
        // The fill is reset here so the next ShowLoading starts from empty.
        m_FillingImage.fillAmount = 0f;
    }

    void ShowCanvas()
    {
        m_canvasGroup.alpha = 1f;
        m_canvasGroup.interactable = true;
        m_canvasGroup.blocksRaycasts = true;
    }
}
