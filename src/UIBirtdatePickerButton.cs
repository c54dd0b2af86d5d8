/*
 * Lets the user pick a birth date with a native date picker and then shows it as dd/MM/yyyy. A
 * click opens the picker, and the date-changed and date-selected callbacks both parse the returned
 * string. Each then stores day, month and year, refreshes the text and raises OnDateEntered with
 * the parsed DateTime. SetDateTextAsDefault puts back the localized placeholder.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Scripting;

public class UIBirtdatePickerButton : UIButtonHelper
{
    public static event Action<DateTime> OnDateEntered = delegate { };

    [SerializeField]
    private Text m_DateText;

    private int m_day;
    private int m_month;
    private int m_year;

    public override void OnClicked()
    {
        base.OnClicked();
        ShowDatePicker();
    }

    public void SetDate(int day, int month, int year)
    {
        m_day = day;
        m_month = month;
        m_year = year;
        UpdateDateText();
    }

    public void SetDateTextAsDefault()
    {
        m_DateText.text = I2.Loc.LocalizationManager.GetTranslation("UI_DateOfBirth");
    }

    public void SetDate(DateTime date)
    {
        m_day = date.Day;
        m_month = date.Month;
        m_year = date.Year;
        UpdateDateText();
    }

    private void ShowDatePicker()
    {
        // The picker opens on year 1990, month 0, day 1. The parser below adds 1 to the month
        // field, so months in the callback string are treated as zero-based, matching the 0 passed
        // here.
        pingak9.NativeDialog.OpenDatePicker(1990, 0, 1, OnDateChanged, OnDateSelected);
    }

    /// <summary>
    /// Splits on '-' and space and reads year, month + 1 and day: "1990-0-15" gives 15 January
    /// 1990. If there are fewer than three parts, a part is not a number or the date is out of
    /// range (month field 11 becomes 13), it falls back to DateTime.TryParse on the whole string.
    /// If that also fails, the result is DateTime.MinValue.
    /// </summary>
    DateTime ParseAndroidTimeString(string time)
    {
        string[] split_time = time.Split('-', ' ');

        DateTime dateTime = System.DateTime.Now;
        try
        {
            dateTime = new System.DateTime(int.Parse(split_time[0]), int.Parse(split_time[1]) + 1, int.Parse(split_time[2]));
            Debug.Log("dt " + dateTime);
            Debug.Log("dt " + dateTime.ToLongDateString());
        }
        catch (Exception ex)
        {
            Debug.Log("exception " + ex.Message);
            System.DateTime.TryParse(time, out dateTime);
        }
        return dateTime;
    }
    /// <summary>
    /// Both callbacks do the same work, so every call the picker makes updates the text and raises
    /// OnDateEntered.
    /// </summary>
    private void OnDateChanged(string time)
    {
        Debug.Log("OnDateChanged");
        DateTime dateTime = ParseAndroidTimeString(time);
        SetDate(dateTime.Day, dateTime.Month, dateTime.Year);
        OnDateEntered(dateTime);
    }

    private void OnDateSelected(string time)
    {
        Debug.Log("OnDateSelected " + time);
        DateTime dateTime = ParseAndroidTimeString(time);
        SetDate(dateTime.Day, dateTime.Month, dateTime.Year);
        OnDateEntered(dateTime);
    }

    private void OnDateSelectedIOS(DateTime time)
    {
        SetDate(time.Day, time.Month, time.Year);
        OnDateEntered(time);
    }

    private void UpdateDateText()
    {
        // For example, day 5, month 3, year 1990 shows as "05/03/1990".
        m_DateText.text = string.Format("{0}/{1}/{2}", m_day.ToString("00"), m_month.ToString("00"), m_year.ToString("0000"));
    }
}
