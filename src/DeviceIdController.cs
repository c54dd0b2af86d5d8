using UnityEngine;

public class DeviceIdController : GenericSingletonClass<DeviceIdController>
{
    private const string DeviceIdKey = "DeviceId";

    /// <summary>
    /// The id of this device, made once and kept in PlayerPrefs; a new one is made when renew is set.
    /// </summary>
    public string GetDeviceId(bool renew)
    {
        string deviceId = PlayerPrefs.GetString(DeviceIdKey);

        if (renew || string.IsNullOrEmpty(deviceId))
        {
            deviceId = System.Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(DeviceIdKey, deviceId);
        }

        return deviceId;
    }
}
