/*
 * Draws a check box as an image beside a label and keeps the image in step with IsChecked. A tap
 * flips IsChecked. The property's change callback then redraws the image and raises
 * OnCheckedChanged, so a value set from code or a binding raises the event just as a tap does.
 * Changing either image source also redraws.
 */
using System;
using Xamarin.Forms;

namespace VelbeTo.Views.GameTables.SubViews
{
    /// <summary>
    /// A check box drawn with two images (by default the app's "CheckBox2" checked and "CheckBox1"
    /// unchecked) and a text; a tap turns it over and raises OnCheckedChanged (the sender is the
    /// box, which carries its CheckID and IsChecked).
    /// </summary>
    public class CSTCheckBox : ContentView
    {
        /// <summary>
        /// Stored only; nothing in this class reads it, so changing it redraws nothing.
        /// </summary>
        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create(nameof(CheckID), typeof(string), typeof(CSTCheckBox), null);
        public static readonly BindableProperty ChackedImageSourceProperty = BindableProperty.Create(nameof(ChackedImageSource), typeof(ImageSource), typeof(CSTCheckBox), null,
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).ShowState(), defaultValueCreator: b => ImageSource.FromFile("CheckBox2"));
        public static readonly BindableProperty UnCheckedImageSourceProperty = BindableProperty.Create(nameof(UnCheckedImageSource), typeof(ImageSource), typeof(CSTCheckBox), null,
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).ShowState(), defaultValueCreator: b => ImageSource.FromFile("CheckBox1"));
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTCheckBox), null,
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).text.Text = (string)n);
        /// <summary>
        /// Xamarin.Forms runs this callback only when the stored value really changes. Setting the
        /// same value again therefore raises no event, while any real change goes through
        /// OnChecked.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CSTCheckBox), false,
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).OnChecked());

        public event EventHandler OnCheckedChanged;

        readonly Image box = new Image { WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
        readonly Label text = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };

        public CSTCheckBox()
        {
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 5, Children = { box, text } };
            // Values made by defaultValueCreator do not run the propertyChanged callbacks. Without
            // this call the image would stay empty until the first change.
            ShowState();
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The tap only writes the property; the redraw and the event come from the property's
            // callback.
            tap.Tapped += (sender, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public string CheckID
        {
            get => (string)GetValue(CheckIDProperty);
            set => SetValue(CheckIDProperty, value);
        }

        public ImageSource ChackedImageSource
        {
            get => (ImageSource)GetValue(ChackedImageSourceProperty);
            set => SetValue(ChackedImageSourceProperty, value);
        }

        public ImageSource UnCheckedImageSource
        {
            get => (ImageSource)GetValue(UnCheckedImageSourceProperty);
            set => SetValue(UnCheckedImageSourceProperty, value);
        }

        public string CheckText
        {
            get => (string)GetValue(CheckTextProperty);
            set => SetValue(CheckTextProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        void OnChecked()
        {
            ShowState();
            // The event follows the redraw, so a handler reading the sender sees the new IsChecked
            // with its image already shown.
            OnCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        void ShowState()
        {
            // The source is read again on each call, so a swapped image shows the next time the
            // state is drawn.
            box.Source = IsChecked ? ChackedImageSource : UnCheckedImageSource;
        }
    }
}
