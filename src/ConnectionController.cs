/*
 * Reports whether Unity sees any network reachability on this device.
 */
using UnityEngine;

public class ConnectionController : GenericSingletonClass<ConnectionController>
{
    public bool IsConnected
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
