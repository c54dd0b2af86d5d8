/*
 * Stateless helpers built on Unity's random generator and plain math: an in-place shuffle, random
 * picks and percentage rolls, interpolation on a wrapping range, timestamp conversion, a
 * normal-distribution approximation, and shared word tables.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Helpers
{
    public static List<T> RandomizeList<T>(ref List<T> list) {
        // Fisher–Yates shuffle in place; the int overload of Random.Range excludes its upper
        // bound, so j lies in 0..i.
        for (int i = list.Count - 1; i > 0; --i) {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
        return list;
    }

    public static bool IsTrueWithChance(float percent) {
        // Draws an integer from 0 to 99, so a percent of 70 passes on 70 of the 100 outcomes.
        return (Random.Range(0, 100) < percent);
    }

    public static T GetRandomItem<T>(ref T[] items) {
        return items[Random.Range(0, items.Length) % items.Length];
    }

    public static int GetRandomIndex(int item_count) {
        if (item_count == 0) return 0;
        return Random.Range(0, item_count) % item_count;
    }

    public static float ModLerp(float a, float b, float t, float m) {
        float dif = Mathf.Abs(b - a);

        // Takes the short way round a range that wraps at m: with a=350, b=10, m=360, t=0.75 it
        // lerps 350 toward 370, gets 365 and returns 5.
        if (m - dif > dif) return Mathf.Lerp(a, b, t);
        else if (a < b) {
            float temp = Mathf.Lerp(a + m, b, t);
            if (temp > m) return temp - m;
            else return temp;
        } else {
            float temp = Mathf.Lerp(a, b + m, t);
            if (temp > m) return temp - m;
            else return temp;
        }
    }

    public static System.DateTime UnixTimeStampToDateTime(long unixTimeStamp) {
        System.DateTime dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        // The value is read as milliseconds since the Unix epoch.
        dtDateTime = dtDateTime.AddMilliseconds(unixTimeStamp);
        return dtDateTime;
    }

    public static double Phi(double x) {
        // constants
        double a = 0.254829592;
        double b = -0.284496736;
        double c = 1.421413741;
        double d = -1.453152027;
        double e = 1.061405429;
        double p = 0.3275911;

        // Save the sign of x
        int sign = 1;
        if (x < 0)
            sign = -1;
        // Returns the standard normal CDF, 0.5·(1+erf(x/√2)), with erf evaluated on |x| and the
        // sign restored afterwards.
        x = System.Math.Abs(x) / System.Math.Sqrt(2.0);

        // A&S formula 7.1.26
        double t = 1.0 / (1.0 + p * x);
        double y = 1.0 - (((((e * t + d) * t) + c) * t + b) * t + a) * t * System.Math.Exp(-x * x);

        return 0.5 * (1.0 + sign * y);
    }


    public static string[] number_words = { "ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE", "TEN", "ELEVEN", "TWELVE" };
    public static string[] multiplier_symbols = { "K", "M", "G", "T", "P", "E", "Z", "Y" };
    
}
