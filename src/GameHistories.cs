/*
 * Keeps one game type's history: its best score, maximum difficulty, last leaderboard comparison
 * and a private list of session infos. Sessions come in through AddGameInfo. They are read back
 * filtered to finished sessions, either sorted by score or in stored order, or counted as today's
 * completed games.
 */
using System;
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;
using System.Linq;

[Serializable]
public class GameHistories
{
    public GameType GameCode = GameType.NOGAME;
    public int Max_Difficulty = 1;
    public int Best_Score;
    /// <summary>
    /// Private and without SerializeField, so Unity serialization of this class leaves it out;
    /// entries arrive only through AddGameInfo.
    /// </summary>
    private List<FirebaseGameInfo> Game_Info = new List<FirebaseGameInfo>();
    public FirebaseLeaderboardCompareRespond CompareResult = new FirebaseLeaderboardCompareRespond();

    public void AddGameInfo(FirebaseGameInfo gameInfo)
    {
        Game_Info.Add(gameInfo);
    }

    public int GameInfoCount
    {
        get { return Game_Info.Count; }
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing has been added, and an empty list when entries
    /// exist but none has finished. Sorting puts the highest EndScore first; for example, scores
    /// 30, 80 and 50 come back as 80, 50, 30.
    /// </summary>
    public List<FirebaseGameInfo> GetOrderedGameInfoList()
    {
        if (Game_Info.Count > 0)
        {
            List<FirebaseGameInfo> orderedGameInfos = new List<FirebaseGameInfo>();

            orderedGameInfos = Game_Info.Where(x => x.GameEndingType != FirebaseGameInfo.GameEndTypes.GameHaventFinished)
                .OrderByDescending(x => x.EndScore).ToList();

            return orderedGameInfos;
        }
        else return null;
    }
    
    /// <summary>
    /// Follows the same null-versus-empty rule as the ordered list but keeps the stored order.
    /// </summary>
    public List<FirebaseGameInfo> GetCompletedGameInfoList()
    {
        if (Game_Info.Count > 0)
        {
            List<FirebaseGameInfo> gameInfos = new List<FirebaseGameInfo>();

            if (Game_Info.Where(x => x.GameEndingType != FirebaseGameInfo.GameEndTypes.GameHaventFinished).Count() > 0)
            {
                gameInfos = Game_Info.Where(x => x.GameEndingType != FirebaseGameInfo.GameEndTypes.GameHaventFinished)
                    .ToList();
            }

            return gameInfos;
        }
        else return null;
    }
    

    /// <summary>
    /// Iterates the Game_Info list, filters today's records and returns the game counts.
    /// </summary>
    public int TodayPlayedGameAmount()
    {
        int gamePlayingAmount = 0;
        // Matching is a substring test of the UTC short date, in the current culture's format,
        // against the stored start time text. Only sessions whose start time was written in that
        // same format can match, and only GameCompleted sessions are counted.
        string today = DateTime.UtcNow.ToShortDateString();
        gamePlayingAmount = Game_Info.Where(x =>
                x.Game_Starting_Time.Contains(today) &&
                x.GameEndingType == FirebaseGameInfo.GameEndTypes.GameCompleted).ToList()
            .Count;
        return gamePlayingAmount;
    }
}
