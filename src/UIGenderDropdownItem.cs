/*
 * Replaces the attached Dropdown's options with three localized entries on Start: a gender prompt
 * at index 0, then male and female.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class UIGenderDropdownItem : MonoBehaviour
{
    private Dropdown m_Dropdown;

    /// <summary>
    /// RequireComponent ensures the Dropdown exists, so this lookup finds it.
    /// </summary>
    private void Awake()
    {
        m_Dropdown = GetComponent<Dropdown>();
    }

    private void Start()
    {
        UpdateDropdownItem();
    }

    private void UpdateDropdownItem()
    {
        m_Dropdown.options = new List<Dropdown.OptionData>();
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("UI_Gender")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("UI_Male")));
        m_Dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTranslation("UI_Female")));
    }
}
