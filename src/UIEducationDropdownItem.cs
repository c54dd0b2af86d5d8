/*
 * Fills the attached Dropdown with localized education levels when the object starts. Awake caches
 * the component, which RequireComponent guarantees is present, and Start replaces the option list
 * with eight entries looked up by I2 Localization keys.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
[RequireComponent(typeof(Dropdown))]
public class UIEducationDropdownItem : MonoBehaviour
{

    private Dropdown m_Dropdown;

    private void Awake()
    {
        m_Dropdown = GetComponent<Dropdown>();
    }

    private void Start()
    {
        UpdateDropdownItem();
    }

    void UpdateDropdownItem()
    {
        // The list is replaced rather than appended to, so options set in the editor are dropped.
        // The order below fixes each entry's index, from 0 for UI_Education to 7 for
        // Education_Other.
        m_Dropdown.options = new System.Collections.Generic.List<Dropdown.OptionData>();

        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("UI_Education")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_HighSchool")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_College")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_Degree")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_MasterDegree")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_Doctorate")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_PostDoc")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("Education_Other")));
    }
}
