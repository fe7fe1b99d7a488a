using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its day of the month ("07").
    /// </summary>
    public class DateTimeOffsetToDayStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTimeOffset data ? data.ToString("dd", culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
