/*
 * Leaderboard data shapes: a request pairing a game id with a user id, an item naming a
 * leaderboard with its total player count, and a list of such items.
 */
using System;
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

[Serializable]
public class FirebaseLeaderboardRequest
{
    public string gameId;
    public string userId;
}

[Serializable]
public class FirebaseLeaderboardItem
{
    public string ItemName = string.Empty;
    /// <summary>
    /// Defaults to 10000 when no count is supplied.
    /// </summary>
    public int TotalPlayedPlayer = 10000;
}

[Serializable]
public class FirebaseLeabordTotalPlayers
{
    public List<FirebaseLeaderboardItem> LeaderboardItems = new List<FirebaseLeaderboardItem>();
}
