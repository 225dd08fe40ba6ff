using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// Hands a text and an image to the share SDK.
/// </summary>
public class Share : MonoBehaviour
{
    public void TryShareMessage(PlatformType platform, string text, string imagePath)
    {
        bool success = ShareSDK.ShareContent(platform, text, imagePath);
        Debug.Log("share: " + platform + " " + success);
    }
}
