/*
 * Shows the selected workout in a header: its localized name and description, plus three sprites
 * picked by type. It starts on Daily in Start. After that, it follows
 * UIWorkoutItemButton.OnItemClicked while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWorkoutHeaderItem : MonoBehaviour {

    [SerializeField]
    private Text m_ItemName;
    [SerializeField]
    private Text m_ItemDesc;
    [SerializeField]
    private Image m_BackgroundImage;
    [SerializeField]
    private Image m_BackgroundIconImage;
    [SerializeField]
    private Image m_PlaybuttonBackgroundImage;
    [SerializeField]
    private List<Sprite> m_BackgroundSprites;
    [SerializeField]
    private List<Sprite> m_BackgroundIconSprites;
    [SerializeField]
    private List<Sprite> m_PlaybuttonSprites;

    private WorkoutTypes _selectedWorkout;

    // Use this for initialization
    void Start () {
        SetWorkoutItem(WorkoutTypes.Daily);
    }

    private void OnEnable()
    {
        UIWorkoutItemButton.OnItemClicked += SetWorkoutItem;
    }

    private void OnDisable()
    {
        UIWorkoutItemButton.OnItemClicked -= SetWorkoutItem;
    }

    public void SetWorkoutItem(WorkoutTypes type)
    {
        _selectedWorkout = type;
        // For Daily the keys are "UI_Daily_Workout" and "UI_Daily_Workout_Desc".
        m_ItemName.text = I2.Loc.LocalizationManager.GetTranslation("UI_" + type.ToString() + "_Workout");
        m_ItemDesc.text = I2.Loc.LocalizationManager.GetTranslation("UI_" + type.ToString() + "_Workout_Desc");

        // All three sprite lists are indexed by the enum value, so each must follow the
        // WorkoutTypes order and have an entry for every type passed in.
        m_BackgroundImage.sprite = m_BackgroundSprites[(int)type];
        m_BackgroundIconImage.sprite = m_BackgroundIconSprites[(int)type];
        m_PlaybuttonBackgroundImage.sprite = m_PlaybuttonSprites[(int)type];
    }
}
