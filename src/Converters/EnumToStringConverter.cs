/*
 * Shows an enum value by its member name and never writes back.
 */
using System;
using System.Windows.Data;

namespace FillBlank.Converters
{
    [ValueConversion(typeof(Enum), typeof(String))]
    public class EnumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // GetName returns null for an unnamed value such as (MarkType)7; null or non-enum
                // input throws and is caught as empty text.
                return Enum.GetName(value.GetType(), value);
            }
            catch
            {
                return String.Empty;
            }
        }
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // DoNothing leaves the binding source untouched.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
