/*
 * Records an error's class, message and time as strings. ToDictionary copies them into a
 * dictionary keyed by the field names.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FirebaseErrorLog
{
    public string ErrorClass;
    public string ErrorMessage;
    public string ErrorTime;

    /// <summary>
    /// Null fields are stored as null values, not left out.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result["ErrorClass"] = ErrorClass;
        result["ErrorMessage"] = ErrorMessage;
        result["ErrorTime"] = ErrorTime;

        return result;
    }
}
