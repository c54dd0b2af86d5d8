/*
 * Records a login. The constructor stamps the current UTC time as a string, stores the given
 * device id and takes the platform name from Unity. ToDictionary copies the three fields under
 * their own names.
 */
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

[System.Serializable]
public class LoginHistory
{
    public string LoginTime;
    public string DeviceId;
    public string DeviceType;

    public LoginHistory(string deviceId)
    {
        // DateTime.ToString uses the current culture, so the stored text format can differ between
        // devices.
        LoginTime = System.DateTime.UtcNow.ToString();
        DeviceId = deviceId;
        DeviceType = Application.platform.ToString();
    }

    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result["LoginTime"] = LoginTime;
        result["DeviceId"] = DeviceId;
        result["DeviceType"] = DeviceType;
        return result;
    }
}
