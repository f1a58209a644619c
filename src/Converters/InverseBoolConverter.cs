/*
 * Value converter that negates a bool for bindings; ConvertBack always returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Fenroza.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-bool input, null included, throws InvalidProgramException instead of
            // returning a default.
            if (!(value is bool))
                throw new InvalidProgramException("El valor introducido debe ser boolean");

            var result = !(bool)value;
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
