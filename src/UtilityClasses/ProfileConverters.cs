/*
 * Converters for profile images and sizes. Image text becomes a web image when it is an absolute
 * http or https URL, and a local file otherwise. Base-64 text is decoded into an in-memory image.
 * Both image converters return null for null or empty text, so nothing shows. A size is multiplied
 * by App.DSF going to the view and divided by it coming back.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>A profile image as the server gives it: an uploaded image's URL or a default avatar's name.</summary>
    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string image = value as string;
            if (string.IsNullOrEmpty(image))
                return null;
            // Only an absolute http or https URI loads from the web; a bare name such as "avatar3"
            // fails the absolute parse and is loaded as a file.
            if (Uri.TryCreate(image, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return ImageSource.FromUri(uri);
            return ImageSource.FromFile(image);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>An image sent as a base-64 string.</summary>
    public class BinaryStringToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string data = value as string;
            if (string.IsNullOrEmpty(data))
                return null;
            // Text that is not valid base-64 makes FromBase64String throw FormatException, and
            // that exception leaves Convert.
            byte[] bytes = System.Convert.FromBase64String(data);
            // The factory makes a new MemoryStream over the same bytes on each call, so the image
            // can be read more than once.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A size scaled by the screen's density.</summary>
    public class DSFValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * App.DSF;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Dividing by the same factor undoes Convert: 10 with a DSF of 2 shows as 20 and is
            // read back as 10.
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / App.DSF;
        }
    }
}
