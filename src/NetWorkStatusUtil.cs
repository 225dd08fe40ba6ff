using UnityEngine;

public class NetWorkStatusUtil : MonoBehaviour
{
    /// <summary>
    /// True while the device is connected by LAN or carrier.
    /// </summary>
    public bool isConnecting()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }

        return true;
    }
}
