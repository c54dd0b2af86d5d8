/*
 * Stand-in for the native date picker plug-in (pingak9.NativeDialog): a device dialog is not rebuilt.
 * OpenDatePicker answers on the next frame with the date in env PICKED_DATE (year-month-day, e.g. 2001-05-17),
 * or with the date it was opened on when none is set, in the Android form
 * "year-month-day" with a 0-based month, as UIBirtdatePickerButton parses it.
 */
using System;
using UnityEngine;

namespace pingak9
{
    public static class NativeDialog
    {
        public static void OpenDatePicker(int year, int month, int day, Action<string> onChange, Action<string> onSelected)
        {
            string picked = Environment.GetEnvironmentVariable("PICKED_DATE");
            DateTime date = string.IsNullOrEmpty(picked) ? new DateTime(year, month + 1, day)
                : DateTime.ParseExact(picked, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            Engine.Post(() => onSelected(string.Format("{0}-{1}-{2}", date.Year, date.Month - 1, date.Day)));
        }
    }
}
