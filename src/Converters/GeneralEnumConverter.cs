/*
 * Converts between a value and a member of the enum type given as the converter parameter; without
 * a Type parameter, Convert yields null and ConvertBack yields 0.
 */
using System;
using System.Windows.Data;

namespace FillBlank.Converters
{
    public class GeneralEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum myEnum = null;
            if (parameter is Type)
            {
                // Enum.Parse accepts a name or numeric text, so with typeof(MarkType) both 5 and
                // "хорошо" give MarkType.хорошо.
                myEnum = (Enum)Enum.Parse((Type)parameter, value.ToString());
            }
            return myEnum;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int myIndex = 0;
            if (parameter is Type)
                myIndex = (int)Enum.Parse((Type)parameter, value.ToString());
            return myIndex;
        }
    }
}
