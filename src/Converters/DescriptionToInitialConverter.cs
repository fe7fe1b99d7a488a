/*
 * Shows the first letter of a text in upper case, following the binding's culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// A description to its first letter, upper case ("Shampoo" -> "S").
    /// </summary>
    public class DescriptionToInitialConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, a non-string value or an empty text gives an empty string; "shampoo" gives "S"
            // because only the first character is kept and upper-cased.
            return value is string testo && testo.Length > 0 ? testo.Substring(0, 1).ToUpper(culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back throws.
            throw new NotImplementedException();
        }
    }
}
