/*
 * Returns the fixed text "3" for any defined enum value when the parameter is a string; anything
 * else yields UnsetValue, so the binding uses its fallback, and ConvertBack passes values through
 * unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows;
using FillBlank.Model;

namespace FillBlank.Converters
{
    public class EnumToDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(parameter is String))
            {
                return DependencyProperty.UnsetValue;
            }
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return DependencyProperty.UnsetValue;
            }
            return "3";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
