// Stand-in for the share SDK: no account and no network; a share is written to standard output
// and reported as a success.
using System;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChatMoments
    }

    public static class ShareSDK
    {
        public static bool ShareContent(PlatformType platform, string text, string imagePath)
        {
            Console.WriteLine("SHARE " + platform + ": \"" + text + "\" " + imagePath);
            return true;
        }
    }
}
