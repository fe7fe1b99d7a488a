using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its time ("15:30").
    /// </summary>
    public class DateTimeOffsetToTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTimeOffset data ? data.ToString("HH:mm", culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
