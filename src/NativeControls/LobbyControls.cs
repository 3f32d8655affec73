using Xamarin.Forms;

namespace VelbeTo.NativeControls
{
    /// <summary>A label drawn by the phone's own text view.</summary>
    public class NativeLabel : Label
    {
    }

    /// <summary>A list row that shows a ripple where it is touched.</summary>
    public class RippleViewCell : ViewCell
    {
    }

    /// <summary>A bar filled as far as ProgressValue is of MaxValue (seated players of seats).</summary>
    public class NativeProgressbar : ContentView
    {
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(NativeProgressbar), 0.0,
            propertyChanged: (b, o, n) => ((NativeProgressbar)b).ShowProgress());
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(NativeProgressbar), 0.0,
            propertyChanged: (b, o, n) => ((NativeProgressbar)b).ShowProgress());

        readonly ProgressBar bar = new ProgressBar();

        public NativeProgressbar()
        {
            Content = bar;
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        void ShowProgress()
        {
            bar.Progress = MaxValue > 0 ? ProgressValue / MaxValue : 0;
        }
    }
}
