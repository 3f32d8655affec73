using System.Linq;
using Xamarin.Forms;

namespace VelbeTo.NativeControls
{
    public class NativeViewCell : ViewCell
    {
    }

    public class NativeProfileImage : Image
    {
    }

    public class NativeWebView : WebView
    {
    }

    /// <summary>
    /// An entry drawn by the phone (its background and border are the renderer's); one that is
    /// only for numbers keeps only the digits typed into it.
    /// </summary>
    public class NativeEntry : Entry
    {
        public static readonly BindableProperty IsOnlyNumbersProperty = BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false,
            propertyChanged: (b, o, n) => ((NativeEntry)b).Keyboard = (bool)n ? Keyboard.Numeric : Keyboard.Default);

        public bool IsShowBGC { get; set; }

        public bool IsPlayerEntry { get; set; }

        public bool IsBorderless { get; set; }

        public bool IsCustomtPassword { get; set; }

        public bool IsLoginPassBG { get; set; }

        public bool IsOnlyNumbers
        {
            get => (bool)GetValue(IsOnlyNumbersProperty);
            set => SetValue(IsOnlyNumbersProperty, value);
        }

        public NativeEntry()
        {
            TextChanged += (sender, e) =>
            {
                string digits = new string((e.NewTextValue ?? "").Where(char.IsAsciiDigit).ToArray());
                if (IsOnlyNumbers && digits != (e.NewTextValue ?? ""))
                    Text = digits;
            };
        }
    }

    /// <summary>An editor drawn by the phone; the chat's shows the chat box background.</summary>
    public class NativeEditor : Editor
    {
        public bool IsShowBGChat { get; set; }
    }
}
