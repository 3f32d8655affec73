using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>A report's date and time as text; the parameter "Date" gives the date alone.</summary>
    public class ReportDateAndTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime date))
                return value;
            return date.ToString((parameter as string) == "Date" ? "dd/MM/yyyy" : "dd/MM/yyyy HH:mm", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A report's chips balance as a colour: green when won, red when lost, white when even.</summary>
    public class ReportChipsColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double balance = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return balance > 0 ? Color.FromHex("#3FBF3F") : balance < 0 ? Color.FromHex("#E53935") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
