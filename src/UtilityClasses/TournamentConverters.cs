using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>An entry's chips as its name's colour: white while it plays, grey once it is out.</summary>
    public class EntryWinnerTextColorConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return RunningTourneyChips.IsPlaying(value) ? Color.White : Color.FromHex("#ADAFAE");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>An entry's chips to whether they show: only while it plays.</summary>
    public class RunningTourneyChips : IValueConverter
    {
        internal static bool IsPlaying(object chips) => System.Convert.ToDouble(chips, CultureInfo.InvariantCulture) > 0;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => IsPlaying(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>An entry's chips to whether its payout shows in their place: once it is out.</summary>
    public class RunningTourneyPayout : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !RunningTourneyChips.IsPlaying(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A blind level's row colour: yellow for the level being played.</summary>
    public class ConvertBlindCurrentLevelColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool current && current ? Color.FromHex("#FFCE00") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A tournament's rebuys or add-ons to whether their image shows: when it offers any.</summary>
    public class ConvertTourmentRImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A tournament's late registration (its minutes, or a flag) to whether its image shows.</summary>
    public class ConvertTourmentLateImage : ConvertTourmentRImage
    {
    }

    /// <summary>A tournament's header image as the server gives it: an uploaded image's URL or an image's name.</summary>
    public class TourneyListHeaderImageFromURL : ProfileImageFromURL
    {
    }

    /// <summary>A tournament's status (Registering, Running, Completed) to its status image.</summary>
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : ImageSource.FromFile("TourneyStatus" + value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A sit and go (IsSTT) starts when it fills, so only a scheduled tournament shows its start time.</summary>
    public class StartTimeVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool isSTT && isSTT);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
