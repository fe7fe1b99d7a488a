/*
 * Shows only the decimal part of an amount, with its separator, in the binding's culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// The decimal part of an amount with its separator (",50" of 12,50).
    /// </summary>
    public class DecimalToDecimalPartConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            // The amount is first rounded to two decimals, exactly as DecimalToCurrencyConverter
            // formats it.
            var testo = System.Convert.ToDecimal(value, culture).ToString("N2", culture);
            // The text is cut from the last decimal separator onward, so group separators before
            // it do not matter: 1234.5 becomes "1.234,50", then ",50".
            return testo.Substring(testo.LastIndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
