/*
 * Negates a bound bool both ways, so two-way bindings stay symmetric; a null or non-bool value
 * throws when cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvaBex.Converters
{
    public class NotBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
