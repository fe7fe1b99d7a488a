/*
 * Shows an amount as text with two decimals, rounded in the binding's culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// An amount to its text with two decimals ("12,50").
    /// </summary>
    public class DecimalToCurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes an empty string. "N2" rounds and adds group separators: 1234.567 in an
            // Italian culture becomes "1.234,57".
            return value == null ? string.Empty : System.Convert.ToDecimal(value, culture).ToString("N2", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back throws.
            throw new NotImplementedException();
        }
    }
}
