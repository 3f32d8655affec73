/*
 * Converters for the lobby's table tiles: each turns a bound value into a colour, an image loaded
 * by file name, or shortened number text. The image converters build a file name by appending the
 * bound value to a fixed prefix, and they return null for a null value so no image is set. The
 * number converter rewrites every run of digits inside the value's text and leaves the rest of the
 * text as it is. Every converter here works one way only, since each ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>A table's colour code ("#RRGGBB") to its name's colour; white without one.</summary>
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string code = value as string;
            // A value that is not a string, such as a number, gives a null code and so falls back
            // to white, the same as null, empty or blank text.
            return string.IsNullOrWhiteSpace(code) ? Color.White : Color.FromHex(code);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A VIP level to its star image.</summary>
    public class VIPStarImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value's text is appended to the prefix, so level 3 loads "VIPStar3".
            return value == null ? null : ImageSource.FromFile("VIPStar" + value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The image a dictionary holds under the parameter's key.</summary>
    public class ConverterDict2Img : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IDictionary images = value as IDictionary;
            // The parameter is checked for null before Contains is called with it, and a missing
            // key gives null rather than an indexer lookup; any of the three missing leaves the
            // image empty.
            object name = images != null && parameter != null && images.Contains(parameter) ? images[parameter] : null;
            // The stored entry's text is taken as the file name, so the dictionary may hold
            // strings or any value whose ToString is a file name.
            return name == null ? null : ImageSource.FromFile(name.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A table's game id to its game type icon.</summary>
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Game id 7 loads "GameTypeIcon7".
            return value == null ? null : ImageSource.FromFile("GameTypeIcon" + value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A table's game id to its tile background.</summary>
    public class GameIDToGameBGImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Game id 7 loads "GameTableBG7".
            return value == null ? null : ImageSource.FromFile("GameTableBG" + value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>Every number in the value written short: 1500 as 1.5K, 2000000 as 2M; "10/20000" as "10/20K".</summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            // Invariant culture writes a decimal value with '.', which is the separator the
            // pattern below expects.
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // Each digit run with an optional fraction is replaced in place: "10/20000" matches
            // "10" and "20000" and becomes "10/20K". A minus sign or a grouping comma is not part
            // of a match, so "-1500" gives "-1.5K".
            return Regex.Replace(text, @"\d+(\.\d+)?", m => Short(double.Parse(m.Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The thresholds are tested from largest to smallest and the first one that fits wins;
        /// "0.##" keeps at most two decimals and drops trailing zeros, so 1500 gives "1.5K",
        /// 2000000 gives "2M" and 1234567 gives "1.23M".
        /// </summary>
        static string Short(double number)
        {
            if (number >= 1000000000)
                return (number / 1000000000).ToString("0.##", CultureInfo.InvariantCulture) + "B";
            if (number >= 1000000)
                return (number / 1000000).ToString("0.##", CultureInfo.InvariantCulture) + "M";
            if (number >= 1000)
                return (number / 1000).ToString("0.##", CultureInfo.InvariantCulture) + "K";
            // Below 1000 there is no suffix, so 42.5 stays "42.5".
            return number.ToString("0.##", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
