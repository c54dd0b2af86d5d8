/*
 * Holds inspector-set scoring and timing values such as the streak bonus, difficulty multiplier,
 * extra-time bonus and maximum game score.
 */
using UnityEngine;


public class FirebaseDatabaseStaticValuesController : MonoBehaviour
{
    [SerializeField] private bool ErrorLogRecord;
    [SerializeField] private int StreakBonusStartingValue = 3;
    [SerializeField] private int StreakBonusPoint = 10;
    [SerializeField] private int DifficultyLevelMultiplier = 2;
    [SerializeField] private int ExtraTimeBonus = 5;
    [SerializeField] private int ExtraTimeInterval = 5;
    [SerializeField] private int MaxGameScore = 1000;
 

    public void SaveToDatabase()
    {
    }



}
