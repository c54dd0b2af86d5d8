/*
 * Sets a workout card's localized name and description from its m_ItemType when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorkoutItem : MonoBehaviour {

    [SerializeField]
    private Text m_ItemName;
    [SerializeField]
    private Text m_ItemDesc;
    [SerializeField]
    private WorkoutTypes m_ItemType;

	// Use this for initialization
	void Start () {
        SetWorkoutItem(m_ItemType);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetWorkoutItem(WorkoutTypes type)
    {
        // The keys are built as "UI_<type>_Workout" and "UI_<type>_Workout_Desc", the same pattern
        // the header uses.
        m_ItemName.text = I2.Loc.LocalizationManager.GetTranslation("UI_" + type.ToString() + "_Workout");
        m_ItemDesc.text = I2.Loc.LocalizationManager.GetTranslation("UI_" + type.ToString() + "_Workout_Desc");
    }
}
