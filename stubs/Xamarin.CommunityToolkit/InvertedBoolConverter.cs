// Stand-in for Xamarin.CommunityToolkit's InvertedBoolConverter: true becomes false and back.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        /// <summary>
        /// Non-bool input gives true; the toolkit throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool valore && valore);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool valore && valore);
    }
}
