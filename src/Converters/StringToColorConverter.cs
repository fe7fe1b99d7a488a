/*
 * Turns a hex colour text into a Xamarin.Forms Color.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// A colour code ("#RRGGBB") to its Color.
    /// </summary>
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, empty or non-string values fall back to Color.Default instead of reaching
            // FromHex.
            return string.IsNullOrEmpty(value as string) ? Color.Default : Color.FromHex((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
