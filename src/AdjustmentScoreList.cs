/*
 * Serializable containers for adjustment scores: a list of entries, each holding a category as an
 * int plus its score, with gameCategory casting the int back to the enum.
 */
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

[System.Serializable]
public class AdjustmentScoreList
{
    public List<AdjustmentScore> adjustmentScores = new List<AdjustmentScore>();
}

[System.Serializable]
public class AdjustmentScore
{
    public int gameCategoryIndex;
    public int score;
    public GameCategories gameCategory => (GameCategories) gameCategoryIndex;
}
