/*
 * Shows the integer part of an amount, with group separators, in the binding's culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// The integer part of an amount ("12" of 12,50).
    /// </summary>
    public class DecimalToIntPartConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Truncate cuts toward zero rather than rounding: 12.9 gives "12" and -12.7 gives
            // "-12"; "N0" makes 12345.6 read "12.345" in Italian.
            return value == null ? string.Empty : decimal.Truncate(System.Convert.ToDecimal(value, culture)).ToString("N0", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
