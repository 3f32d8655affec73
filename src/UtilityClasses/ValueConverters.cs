/*
 * Display converters for amounts, server dates, a flag and account numbers. The three date
 * converters share ServerDate.ToDeviceTime, which reads an unmarked DateTime or date text as UTC
 * and moves it to the device's time zone. When a value cannot be read as a date, they return it
 * unchanged so the binding still shows something. Every ConvertBack here throws, except
 * InverseBooleanConverter's, which negates.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>An amount as text with thousands separators; the parameter "CurrencySymbol" puts the symbol in front.</summary>
    public class CurrencyConverter : IValueConverter
    {
        public const string CurrencySymbol = "₹";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            // Any value is first turned into invariant text, so a number and its text form go
            // through the same parse below.
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // A value that parses gets grouping and at most two decimals: 1234567.891 gives
            // "1,234,567.89". Text that does not parse, such as "N/A", is passed through
            // unchanged.
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double amount))
                text = amount.ToString("#,0.##", CultureInfo.InvariantCulture);
            // Calling Equals on the literal means a null parameter just gives false; with the
            // parameter the result is "₹ 1,500".
            return "CurrencySymbol".Equals(parameter) ? CurrencySymbol + " " + text : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>The server's dates are UTC (a DateTime or its text); the device shows its own time.</summary>
    static class ServerDate
    {
        public static DateTime? ToDeviceTime(object value)
        {
            // An Unspecified DateTime is marked UTC before conversion; a Local one is left as it
            // is by ToLocalTime, and a UTC one is shifted.
            if (value is DateTime date)
                return (date.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(date, DateTimeKind.Utc) : date).ToLocalTime();
            // These styles return a UTC-kind result, so text without an offset, such as 18:00,
            // shows as 23:30 on a device at UTC+5:30.
            if (value is string text && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date))
                return date.ToLocalTime();
            return null;
        }
    }

    /// <summary>A UTC date and time as the device's date and time text.</summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Invariant culture keeps month names and AM/PM in English whatever the device's
            // culture is.
            return ServerDate.ToDeviceTime(value)?.ToString("dd MMM yyyy hh:mm tt", CultureInfo.InvariantCulture) ?? value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>A UTC date and time as the device's DateTime, for a binding's string format.</summary>
    public class UTCDateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result stays a DateTime so that the binding's StringFormat chooses the layout.
            return ServerDate.ToDeviceTime(value) ?? value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>A date and time as the device's date alone.</summary>
    public class DateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ServerDate.ToDeviceTime(value)?.ToString("dd MMM yyyy", CultureInfo.InvariantCulture) ?? value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Negates a flag in both directions, so it also works in two-way bindings; null or any value
    /// that is not true gives true.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }

    /// <summary>An account number with all but its last four characters hidden.</summary>
    public class AccountNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string number = value as string;
            // Text of four characters or fewer is returned unmasked, and a value that is not a
            // string returns null.
            if (string.IsNullOrEmpty(number) || number.Length <= 4)
                return number;
            // "1234567890" becomes "XXXXXX7890".
            return new string('X', number.Length - 4) + number.Substring(number.Length - 4);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
