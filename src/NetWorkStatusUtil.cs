using UnityEngine;

public class NetWorkStatusUtil : MonoBehaviour
{
    /// <summary>
    /// Every path returns false, whatever the reachability.
    /// </summary>
    public bool isConnecting()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return false;
        }

        return false;
    }
}
