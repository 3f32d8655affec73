/*
 * Stacks an Image and a centred white Label in a one-cell Grid, with the image filling the cell
 * behind the caption. The source, caption and font-size bindable properties push their new values
 * straight into the two children through change callbacks. A tap gesture raises Completed only
 * while the view is enabled.
 */
using System;
using TouchEffect.Delegates;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace VelbeTo.Views.ActionButton
{
    /// <summary>An image button with a caption; a tap on an enabled one raises Completed.</summary>
    public class SubmitImage : ContentView
    {
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
            propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null,
            propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);
        public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(nameof(LabelFontSize), typeof(object), typeof(SubmitImage), null,
            propertyChanged: (b, o, n) => ((SubmitImage)b).label.FontSize = Convert.ToDouble(n));
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1d);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1d);

        public event TEffectCompletedHandler Completed;

        readonly Image image = new Image { Aspect = Aspect.Fill };
        readonly Label label = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        public SubmitImage()
        {
            // The image is added first, so the label draws over it.
            Content = new Grid { Children = { image, label } };
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += OnTapped;
            GestureRecognizers.Add(tap);
        }

        public ImageSource RegularSource
        {
            get => (ImageSource)GetValue(RegularSourceProperty);
            set => SetValue(RegularSourceProperty, value);
        }

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public object LabelFontSize
        {
            get => GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        public double RegularScale
        {
            get => (double)GetValue(RegularScaleProperty);
            set => SetValue(RegularScaleProperty, value);
        }

        public double PressedScale
        {
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }

        void OnTapped(object sender, EventArgs e)
        {
            // A tap on a disabled view raises nothing. Listeners get a new, empty
            // TouchCompletedEventArgs.
            if (IsEnabled)
                Completed?.Invoke(this, new TouchCompletedEventArgs());
        }
    }
}
