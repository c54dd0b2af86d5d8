/*
 * Fills the Dropdown on the same object with localized occupation options, once, in Start. Awake
 * caches the Dropdown beforehand, and RequireComponent ensures one is present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class UIWorkDropdownItem : MonoBehaviour {

    private Dropdown m_Dropdown;

	// Use this for initialization
	void Awake () {
        // Cached in Awake so that it is set before Start uses it.
        m_Dropdown = GetComponent<Dropdown>();
    }
	
	void Start () {
        // The options are built only here, from the translations available at Start.
        UpdateDropdownItem();
    }

    private void UpdateDropdownItem()
    {
        // A new list replaces any options set in the editor, so only the entries below appear.
        m_Dropdown.options = new List<Dropdown.OptionData>();
        // Entry 0, from "UI_Work", comes first; a selected index maps to this order, so inserting
        // or reordering entries changes what each index means.
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("UI_Work")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Instructor")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Medicine")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Media")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Law")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Engineer")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Marketing")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Technician")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Design")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Academician")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Student")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Turizm")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Economist")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Govermental")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Scientist")));
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Trade")));
        // "Work_Other" is last, at index 16 of the 17 entries.
        m_Dropdown.options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("Work_Other")));
    }
}
