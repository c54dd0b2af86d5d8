/*
 * Holds tuning values for scoring bonuses, difficulty multipliers, time bonuses, weekly
 * competition details, links, blur settings and int lists of games for adjustment, weekly
 * competition and free play. The field initializers act as defaults when no value is supplied.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FirebaseStaticValues
{
    #region Game Values

    public bool ErrorLogRecord;
    public bool FacebookFeedShare;

    public string WeeklyCompetitionEndTime;
    public int WeeklyCompetitionId;
    
    /// <summary>
    /// Marked obsolete with error set to true, so any code that reads or writes this field fails to
    /// compile; OptionalScore below only gives a warning.
    /// </summary>
    [System.Obsolete("Use Game's own baseScore", true)]
    public int CorrectAnswerPoint = 20;

    [System.Obsolete("Use Game's own baseScore")]
    public int OptionalScore = 5;

    public int StreakBonusPoint = 10;
    public int StreakBonusPointForLinearGames = 2;
    public int DifficultyLevelMultiplier = 4;

    public float DifficultyRecuderMultiplier = 0.3f;
    public int ExtraTimeBonus = 5;
    public int ExtraTimeInterval = 5;
    public int StreakBonusStartingValue = 3;
    public int MaxGameScore = 1500;

    #endregion

    #region Other Values

    public string ShareLink = string.Empty;
    public string PrivacyLink = string.Empty;
    public float BlurAmount = 13f;
    public float BlurAmountForBigScreen = 20f;
    public int BlurHeightLimit = 1600;
    public int AdjustmentDifficultyIncreaseInterval = 3;
    public float MemoryCardsAnimationTime = 0.8f;

    #endregion

    #region Lists

    /// <summary>
    /// These lists start empty rather than null, so callers can iterate them before any values are
    /// loaded.
    /// </summary>
    public List<int> AdjustmentGames = new List<int>();
    public List<int> WeeklyCompetitionGames = new List<int>();
    public List<int> TodayFreeGames = new List<int>();
    #endregion
}
