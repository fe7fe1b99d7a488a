using System;
using System.Globalization;
using Xamarin.Forms;

namespace TeldeVex.Converters
{
    /// <summary>
    /// Base of the converters that show a DateTimeOffset as text in one format of the culture.
    /// </summary>
    public abstract class DateTimeOffsetFormatConverter : IValueConverter
    {
        private readonly string _formato;

        protected DateTimeOffsetFormatConverter(string formato)
        {
            _formato = formato;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTimeOffset data ? data.ToString(_formato, culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
