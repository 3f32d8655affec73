using Xamarin.Forms;

namespace VelbeTo.NativeControls
{
    public class NativeViewCell : ViewCell
    {
    }

    public class NativeProfileImage : Image
    {
    }
}
