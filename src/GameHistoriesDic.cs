/*
 * Maps game type names to their histories, one history per type. Adding a second history for a
 * type logs an error and keeps the first one. A best-score lookup for an unknown type returns 0.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameHistoriesDic
{
    /// <summary>
    /// Keys are GameType.ToString() names, so every lookup must use the same conversion.
    /// </summary>
    private Dictionary<string, GameHistories> PlayerGameHistories = new Dictionary<string, GameHistories>();

    public void AddGameHistoryToGameHistory(GameHistories history)
    {
        if (PlayerGameHistories.ContainsKey(history.GameCode.ToString()))
        {
            Debug.LogError("There is already this game histroy, please modify it not create");
            return;
        }

        PlayerGameHistories.Add(history.GameCode.ToString(), history);
    }

    public int GetBestScoreOfGivenType(GameType type)
    {
        if (PlayerGameHistories.ContainsKey(type.ToString()))
        {
            return PlayerGameHistories[type.ToString()].Best_Score;
        }

        return 0;
    }
}
