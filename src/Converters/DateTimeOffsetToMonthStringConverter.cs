using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its month name ("dicembre").
    /// </summary>
    public class DateTimeOffsetToMonthStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTimeOffset data ? data.ToString("MMMM", culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
