// Stand-in for the TouchEffect package (not served here): the completed-touch event arguments and
// handler that image buttons raise, and the touch view type.
using Xamarin.Forms;

namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
    }
}

namespace TouchEffect.Delegates
{
    public delegate void TEffectCompletedHandler(VisualElement sender, EventArgs.TouchCompletedEventArgs args);
}

namespace TouchEffect
{
    public class TouchView : ContentView
    {
    }
}
