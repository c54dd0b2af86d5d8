/*
 * Per-game configuration: category, maximum difficulty, durations, base score, a list of
 * difficulty parameters and availability flags. Competition duration defaults to 90 and base score
 * to 10 when no value is supplied.
 */
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

[System.Serializable]
public class FirebaseGameLevel
{
    public GameType gameType;
    public GameCategories gameCategory;
    public int maxDifficulty;
    public int gameDuration;
    public int competitionDuration = 90;
    public int gameBaseScore = 10;
    public List<FirebaseGameParameters> gameParameters = new List<FirebaseGameParameters>();
    public bool IsGameAvaliableForNormalUsers;
    public bool IsPlayWithAdsAvaliable = true;
}
