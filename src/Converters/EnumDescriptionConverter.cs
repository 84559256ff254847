/*
 * Shows MarkType values as text and turns text back into a MarkType. Convert remembers the last
 * value and maps it to its Description attribute or, failing that, its member name. ConvertBack
 * matches the text against every member's description and otherwise falls back to the remembered
 * value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using FillBlank.Model;
using FillBlank.Properties;

namespace FillBlank.Converters
{
    public class EnumDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last value passed to Convert. ConvertBack returns it only for text that is no
        /// MarkType's description, so each binding needs its own converter instance.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Reads the attributes of the enum field that has the value's name; with none it returns
        /// the name itself, so MarkType members, which carry none, show as their names, e.g.
        /// "хорошо".
        /// </summary>
        private string GetEnumDescription(Enum enumObj)
        {
            if (enumObj == null)
                return string.Empty;

            FieldInfo fieldInfo = enumObj.GetType().GetField(enumObj.ToString());
            object[] attributes = fieldInfo.GetCustomAttributes(false);

            if (attributes.Length == 0)
                return enumObj.ToString();
            DescriptionAttribute attribute = attributes[0] as DescriptionAttribute;
            return attribute.Description;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that name no MarkType member, such as 7, give null and leave _selectedIndex
            // unchanged.
            if (Enum.IsDefined(typeof(MarkType), value))
            {
                Enum myEnum = (Enum)value;
                _selectedIndex = (int)value;
                if (myEnum == null)
                    return null;

                string description = GetEnumDescription(myEnum);
                if (!string.IsNullOrEmpty(description))
                {
                    return description;
                }
                else
                {
                    return myEnum.ToString();
                }
            }
            else
                return null;
        }
        /// <summary>
        /// Generic reverse lookup that finds the field whose DescriptionAttribute text equals
        /// description; no match gives default(T), which is 0 for MarkType and names no member, and
        /// two matches make SingleOrDefault throw.
        /// </summary>
        public static T GetEnumValueFromDescription<T>(String description)
        {
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException();
            }
            FieldInfo[] fields = type.GetFields();
        var field = fields
                        .SelectMany(f => f.GetCustomAttributes(
                            typeof(DescriptionAttribute), false), (
                                f, a) => new { Field = f, Att = a })
                        .Where(a => ((DescriptionAttribute)a.Att)
                            .Description == description).SingleOrDefault();
            return field == null ? default(T) : (T)field.Field.GetRawConstantValue();
        }
       public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
       {
           // Trace: "хорошо" matches member хорошо (5) and returns it; text matching no member
           // returns the value last seen by Convert.
           foreach (MarkType mark in Enum.GetValues(typeof(MarkType)))
               if (GetEnumDescription(mark) == value?.ToString())
                   return mark;
           return (MarkType)_selectedIndex;
       }
    }
}
