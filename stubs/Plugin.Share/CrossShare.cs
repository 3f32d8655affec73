// Stand-in for the Xam.Plugin.Share package (not served here): whether the device can share.
using Xamarin.Forms;

namespace Plugin.Share
{
    public static class CrossShare
    {
        /// <summary>The package shares on the phones it serves, Android and iOS.</summary>
        public static bool IsSupported => Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS;
    }
}
