using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its day, month and year ("07/12/2026").
    /// </summary>
    public class DateTimeOffsetToDateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTimeOffset data ? data.ToString("dd/MM/yyyy", culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
