/*
 * Stand-in for the native date picker plug-in (pingak9.NativeDialog): a device dialog is not rebuilt.
 * OpenDatePicker answers on the next frame with the date in NativeDialog.Answer (set by whoever drives
 * the program), or with the date it was opened on when none is set, in the Android form
 * "year-month-day" with a 0-based month, as UIBirtdatePickerButton parses it.
 */
using System;
using UnityEngine;

namespace pingak9
{
    public static class NativeDialog
    {
        public static DateTime? Answer;

        public static void OpenDatePicker(int year, int month, int day, Action<string> onChange, Action<string> onSelected)
        {
            DateTime date = Answer ?? new DateTime(year, month + 1, day);
            Engine.Post(() => onSelected(string.Format("{0}-{1}-{2}", date.Year, date.Month - 1, date.Day)));
        }
    }
}
