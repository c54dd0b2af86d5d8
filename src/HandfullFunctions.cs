/*
 * Static helpers for display and randomness: a seconds-to-clock formatter, a score shortener that
 * uses dots for thousands and a comma decimal for millions, a UTF-8 to Latin-1 conversion, and two
 * random draws. The private test methods print the expected text beside the actual output to the
 * console.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Text;

public class HandfullFunctions
{
    private static int secondsMax = 60;
    private static int minutesMax = 60;
    /// <summary>
    /// Seconds in an hour and in a day; the formatter picks its layout by comparing against these.
    /// </summary>
    private static int minutesLimitAsSecond = 3600;
    private static int hoursLimitAsSecond = 3600 * 24;

    public static string SecondToFormattedString(int sec)
    {
        // Negative input returns a message instead of a time string.
        if (sec < 0) return "Value Has to be greater than 0";

        // Days are unpadded and the rest have two digits: 90005 gives 1 day, the 3605 left makes
        // 01 hours, and 5 left makes 00 minutes and 05 seconds, so 1:01:00:05.
        if (sec >= hoursLimitAsSecond)
        {
            return (sec / hoursLimitAsSecond).ToString() + ":" +
                (sec % hoursLimitAsSecond / minutesLimitAsSecond).ToString("00") + ":" +
                (sec % minutesLimitAsSecond / minutesMax).ToString("00") + ":" +
                (sec % secondsMax).ToString("00");
        }
        else if (sec >= minutesLimitAsSecond && sec < hoursLimitAsSecond)
        {
            // For 3665: 3665/3600 gives 01, 65/60 gives 01 and 3665%60 gives 05, so 01:01:05.
            return (sec / minutesLimitAsSecond).ToString("00") + ":" +
                (sec % minutesLimitAsSecond / minutesMax).ToString("00") + ":" +
                (sec % secondsMax).ToString("00");
        }
        else if (sec >= secondsMax && sec < minutesLimitAsSecond)
        {
            return (sec / minutesMax).ToString("00") + ":" + (sec % secondsMax).ToString("00");
        }
        // Under a minute, only the padded seconds remain, so 5 gives 05.
        return sec.ToString("00");
    }

    private void TestCaseOfSecondToFormattedString()
    {
        string testString = "00:30  - " + HandfullFunctions.SecondToFormattedString(30);
        Console.Write(testString);

        testString = "01:15  - " + HandfullFunctions.SecondToFormattedString(75);
        Console.Write(testString);

        testString = "02:30  - " + HandfullFunctions.SecondToFormattedString(150);
        Console.Write(testString);

        testString = "15:00  - " + HandfullFunctions.SecondToFormattedString(900);
        Console.Write(testString);

        testString = "01:00:05  - " + HandfullFunctions.SecondToFormattedString(1 * 60 * 60 + 5);
        Console.Write(testString);

        testString = "02:40:05 - " + HandfullFunctions.SecondToFormattedString((2 * 60 * 60) + (40 * 60) + 5);
        Console.Write(testString);

        testString = "1:00:00:05  - " + HandfullFunctions.SecondToFormattedString(1 * 24 * 60 * 60 + (5));
        Console.Write(testString);

        for (int i = 0; i < 100; i++)
        {
            int min = UnityEngine.Random.Range(0, 60);
            int sec = UnityEngine.Random.Range(0, 60);
            int hour = UnityEngine.Random.Range(0, 24);
            int day = UnityEngine.Random.Range(0, 365);
            int result = sec + (min * 60) + (hour * (60 * 60)) + (day * 60 * 60 * 24);

            string toString = day.ToString() + ":" +
                hour.ToString("00") + ":" +
                min.ToString("00") + ":" +
                sec.ToString("00");

            testString = toString + " - " + HandfullFunctions.SecondToFormattedString(result);
            Console.Write(testString);
        }
    }

    public static string StringFormatedNumber(int amount, bool isFirsCall = true)
    {
        string convertedNumber = string.Empty;

        // Millions drop the last five digits and put a comma before the last kept one: 1500000
        // becomes 15, then 1,5M.
        if (amount >= 1000000)
        {
            convertedNumber = amount.ToString();
            convertedNumber = convertedNumber.Remove(convertedNumber.Length - 5, 5);
            // From a billion up, five or more digits remain, and a dot also goes after the first.
            if (convertedNumber.Length > 4) convertedNumber = convertedNumber.Insert(1, ".");
            convertedNumber = convertedNumber.Insert(convertedNumber.Length - 1, ",");

            convertedNumber += "M";
        }
        else if (amount >= 1000)
        {
            convertedNumber = amount.ToString();
            // Thousands get a dot three places from the end, so 1500 gives 1.500.
            convertedNumber = convertedNumber.Insert(convertedNumber.Length - 3, ".");
        }
        else
        {
            convertedNumber = amount.ToString();
        }

        return convertedNumber;
    }

    private void TestCaseOfStringFormatedNumber()
    {
        string result = "1  - " + HandfullFunctions.StringFormatedNumber(1);
        Console.Write(result);

        result = "950  - " + HandfullFunctions.StringFormatedNumber(950);
        Console.Write(result);

        result = "765.123  - " + HandfullFunctions.StringFormatedNumber(765123);
        Console.Write(result);

        result = "1.500  - " + HandfullFunctions.StringFormatedNumber(1500);
        Console.Write(result);

        result = "10M - " + HandfullFunctions.StringFormatedNumber(10005000);
        Console.Write(result);

        result = "985M - " + HandfullFunctions.StringFormatedNumber(985412300);
        Console.Write(result);

        result = "999.999 - " + HandfullFunctions.StringFormatedNumber(999999);
        Console.Write(result);

        for (int i = 0; i < 100; i++)
        {
            int amount = UnityEngine.Random.Range(0, 900000000);

            result = amount.ToString() + " - " + HandfullFunctions.StringFormatedNumber(amount);
            Console.Write(result);
        }
    }

    public static string StringEncoding(string s)
    {
        // Characters with no Latin-1 form are replaced by the encoding's fallback character, so
        // the result can lose information.
        Encoding iso = Encoding.GetEncoding("ISO-8859-1");
        Encoding utf8 = Encoding.UTF8;

        byte[] utfBytes = utf8.GetBytes(s);
        byte[] isoBytes = Encoding.Convert(utf8, iso, utfBytes);

        string result = iso.GetString(isoBytes);

        return result;
    }

    public static int GetARandomNumber(int range)
    {
        // Two stages: first an upper bound below range, then a value below that bound, so results
        // lean toward small numbers; range 10 with a first draw of 4 yields 0 to 3.
        int upperBound = UnityEngine.Random.Range(0, range);
        int result;
        // A first draw of 0 leaves no range for the second, so 0 is returned.
        if (upperBound == 0)
            result = 0;
        else
            result = UnityEngine.Random.Range(0, upperBound);

        return result;
    }

    public static int GetADoublRandomedNumber(int range)
    {
        // A single uniform draw from 0 up to range minus one, since Unity's integer Range excludes
        // its maximum.
        return UnityEngine.Random.Range(0, range);
    }
}
