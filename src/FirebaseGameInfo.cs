/*
 * Describes one played game session: type, start and end time strings, answer counts, score,
 * difficulty, ranking data, workout settings and how the session ended. ToDictionary flattens the
 * session into a string-keyed dictionary and writes enums as ints. It also writes Game_Type and
 * GameEndingType a second time, as their names, through the string properties.
 */
using System;
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

[Serializable]
public class FirebaseGameInfo
{
    /// <summary>
    /// Stays NOGAME until a type is assigned.
    /// </summary>
    public GameType Game_Type = GameType.NOGAME;
    public string Game_Type_string => Game_Type.ToString();
    public string Game_Starting_Time;
    public string Game_End_Time;
    public int Wrong_Count;
    public int Correct_Count;
    [SerializeField]
    public int EndScore;
    public double Global_Average;
    public int Game_Dificulty;
    public int Player_Global_Rank;
    public int Player_Better_Than;

    #region WorkoutGameMetrics

    public bool IsWorkoutGame;
    public WorkoutTypes WorkoutType = WorkoutTypes.Non;
    public GameStyles GameStyle = GameStyles.Non;

    #endregion

    /// <summary>
    /// Stays GameHaventFinished until changed. GameHistories drops entries still in this state, so
    /// it must be set when a session ends for the session to show up there.
    /// </summary>
    public GameEndTypes GameEndingType = GameEndTypes.GameHaventFinished;
    public string GameEndingType_string => GameEndingType.ToString();

    /// <summary>
    /// ToDictionary stores these values as their int positions, so reordering or inserting members
    /// changes what existing stored records mean.
    /// </summary>
    public enum GameEndTypes
    {
        GameHaventFinished,
        GameCompleted,
        GameRestarted,
        GameQuit,
        TutorialCompleted
    }

    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        // The enum cast stores the numeric value; the readable name goes under Game_Type_string.
        result["Game_Type"] = (int) Game_Type;
        result["Game_Type_string"] = Game_Type_string;
        result["Game_Starting_Time"] = Game_Starting_Time;
        result["Game_End_Time"] = Game_End_Time;
        result["Wrong_Count"] = Wrong_Count;
        result["Correct_Count"] = Correct_Count;
        result["EndScore"] = EndScore;
        result["Global_Average"] = Global_Average;
        result["Game_Dificulty"] = Game_Dificulty;
        result["Player_Global_Rank"] = Player_Global_Rank;
        result["Player_Better_Than"] = Player_Better_Than;
        result["IsWorkoutGame"] = IsWorkoutGame;
        // WorkoutType and GameStyle have no string companion, so only their numbers are stored.
        result["WorkoutType"] = (int) WorkoutType;
        result["GameEndingType"] = (int) GameEndingType;
        result["GameStyle"] = (int) GameStyle;
        result["GameEndingType_string"] = GameEndingType_string;

        return result;
    }
}
