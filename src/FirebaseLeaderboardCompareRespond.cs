/*
 * Result of comparing a player's score with a leaderboard: rank, total players, an error flag and
 * a success ratio, with read-only aliases over them.
 */
using System;

[Serializable]
public class FirebaseLeaderboardCompareRespond
{
    public GameType gameType;
    public int Rank = 0;
    public int TotalPlayer = 1;
    public bool Error = false;
    public float SuccesRatio = 0f;

    public float Ratio { get { return SuccesRatio; } }

    /// <summary>
    /// Converts the stored ratio to a percentage; for example, 0.42 becomes 42.
    /// </summary>
    public float RatioOverAHoundred { get { return Ratio * 100f; } }

    public int GlobalRank { get { return Rank; } }
}
