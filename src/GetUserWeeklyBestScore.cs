/*
 * Serializable holder with a single weekly best score field.
 */
using UnityEngine;

[System.Serializable]
public class GetUserWeeklyBestScore 
{
    public int Best_Score;
}
