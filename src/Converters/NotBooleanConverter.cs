/*
 * Negates a bool in both directions, so it also works in two-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Converters
{
    /// <summary>
    /// Negates a bool; usable as {c:NotBooleanConverter}.
    /// </summary>
    public class NotBooleanConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a non-bool value counts as false, so it returns true.
            return !(value is bool valore && valore);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The same negation applied back, so the source gets the opposite of what the control
            // shows.
            return !(value is bool valore && valore);
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the converter itself lets XAML use it as a markup extension without a
            // resource entry.
            return this;
        }
    }
}
