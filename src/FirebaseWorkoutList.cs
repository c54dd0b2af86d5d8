/*
 * Tracks progress through an ordered workout of games. GetCurrentFirebaseWorkoutItem returns the
 * first step that is not completed. When every step is done, it first resets all of them so the
 * workout starts over. UpdateWorkoutResult records a finished game's score against the matching
 * step, and ToDictionary packs the list for storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;

[Serializable]
public class FirebaseWorkoutList
{
    public int workoutTypeInt;
    public WorkoutTypes workoutType => (WorkoutTypes) workoutTypeInt;
    public List<FirebaseWorkoutItem> workoutList = new List<FirebaseWorkoutItem>();

    public int CompletedWorkoutCount
    {
        get { return workoutList.Where(x => x.hasCompleted).ToList().Count(); }
    }

    public int NotCompletedWorkoutCount
    {
        get { return workoutList.Count(x => !x.hasCompleted); }
    }

    /// <summary>
    /// With steps A done, B not done and C not done, it returns B. With all three done, it clears
    /// every flag and returns A. An empty list also passes the check (0 &gt;= 0) and yields null.
    /// </summary>
    public FirebaseWorkoutItem GetCurrentFirebaseWorkoutItem()
    {
        if (workoutList.Count(x => x.hasCompleted) >= workoutList.Count())
        {
            foreach (var item in workoutList)
            {
                item.hasCompleted = false;
            }
        }

        return workoutList.Where(x => !x.hasCompleted).FirstOrDefault();
    }

    /// <summary>
    /// Only the first step whose game type matches is updated. A score of zero or less marks that
    /// step not completed, so a step that was completed can be reopened.
    /// </summary>
    public void UpdateWorkoutResult(FirebaseGameInfo gameInfo)
    {
        foreach (var item in workoutList)
        {
            if (item.gameType == gameInfo.Game_Type)
            {
                item.gameScore = gameInfo.EndScore;
                
                if (gameInfo.EndScore > 0)
                {
                    item.hasCompleted = true;
                }
                else
                    item.hasCompleted = false;

                break;
            }
        }
    }
    
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result["workoutTypeInt"] = workoutTypeInt;
        // The list is embedded as one JSON array string built from each item's JsonUtility output,
        // for example "[{...},{...}]", rather than as nested dictionaries.
        result["workoutList"] = "[" + string.Join(",", workoutList.Select(x => JsonUtility.ToJson(x))) + "]";
        Debug.LogError("ToDictionary workoutList " + result["workoutList"]);

        return result;
    }
}
