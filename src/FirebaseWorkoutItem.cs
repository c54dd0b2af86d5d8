/*
 * One workout step: the game type stored as an int with an enum view over it, whether the step is
 * completed, and its last score.
 */
using System;
using Firebase.Database;
using UnityEngine;

[Serializable]
public class FirebaseWorkoutItem 
{
    public int gameTypeInt;
    public GameType gameType => (GameType)gameTypeInt;
    public bool hasCompleted;
    public int gameScore;
}
