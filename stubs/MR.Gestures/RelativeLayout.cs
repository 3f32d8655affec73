// Stand-in for the MR.Gestures package (not served here): a RelativeLayout that raises Rotated when
// the device reports a two-finger rotation on it.
using System;

namespace MR.Gestures
{
    public class RotateEventArgs : EventArgs
    {
    }

    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;

        /// <summary>The device calls this when a rotation on the layout ends.</summary>
        public void OnRotated(RotateEventArgs e)
        {
            Rotated?.Invoke(this, e);
        }
    }
}
