/*
 * Maps Xamarin.Forms easing functions to small integer codes and back, so an easing can be stored
 * or passed as a plain number. EasingMethodToInt compares the argument against the built-in Easing
 * instances in a fixed order. IntToEasingMethod inverts that same table for codes 1 to 10.
 */
using Xamarin.Forms;

namespace VelbeTo.CustomControls
{
    public static class ProgressRingUtils
    {
        /// <summary>
        /// Any easing outside the ten listed, including Linear or a custom Easing, falls through to
        /// code 0.
        /// </summary>
        public static int EasingMethodToInt(Easing easingMethod)
        {
            if (easingMethod == Easing.BounceIn)
            {
                return 1;
            }
            else if (easingMethod == Easing.BounceOut)
            {
                return 2;
            }
            else if (easingMethod == Easing.CubicIn)
            {
                return 3;
            }
            else if (easingMethod == Easing.CubicInOut)
            {
                return 4;
            }
            else if (easingMethod == Easing.CubicOut)
            {
                return 5;
            }
            else if (easingMethod == Easing.SinIn)
            {
                return 6;
            }
            else if (easingMethod == Easing.SinInOut)
            {
                return 7;
            }
            else if (easingMethod == Easing.SinOut)
            {
                return 8;
            }
            else if (easingMethod == Easing.SpringIn)
            {
                return 9;
            }
            else if (easingMethod == Easing.SpringOut)
            {
                return 10;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// As a round-trip example, SinOut gives 8 and 8 gives SinOut back. Code 0, or any value
        /// below 1 or above 10, gives Linear, so Linear also survives a round trip through 0, while
        /// a custom easing comes back as Linear.
        /// </summary>
        public static Easing IntToEasingMethod(int value)
        {
            switch (value)
            {
                case 1:
                    return Easing.BounceIn;
                case 2:
                    return Easing.BounceOut;
                case 3:
                    return Easing.CubicIn;
                case 4:
                    return Easing.CubicInOut;
                case 5:
                    return Easing.CubicOut;
                case 6:
                    return Easing.SinIn;
                case 7:
                    return Easing.SinInOut;
                case 8:
                    return Easing.SinOut;
                case 9:
                    return Easing.SpringIn;
                case 10:
                    return Easing.SpringOut;
                default:
                    return Easing.Linear;
            }
        }
    }
}
