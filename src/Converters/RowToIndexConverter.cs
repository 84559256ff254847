/*
 * Numbers DataGrid rows from 1 for display. As a MarkupExtension it can be written directly in
 * XAML, and every use gets the same lazily created instance.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Markup;

namespace FillBlank.Converters
{
    public class RowToIndexConverter : MarkupExtension, IValueConverter
    {
        private static RowToIndexConverter converter = null;
        //конвертируем нашу строку в число
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = value as DataGridRow;
            if (item != null)
            {
                // GetIndex is zero-based, so the first row shows 1.
                return item.GetIndex() + 1;
            }
            //иначе возвращаем знакомое значение, чтобы ничего не ддублировалось
            return -1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: binding a value back throws.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return converter ?? (converter = new RowToIndexConverter());
        }
    }
}
