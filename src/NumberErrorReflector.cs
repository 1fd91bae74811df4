/*
 * Number converter for the property grid that does not fail on text that is not a number: the
 * text is handed on as it is, and the bag's BeforeSetValue checks (PropertyControl) then reject
 * the value with their own message instead of the grid's exception box.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Converts text to the edited property's number type, or passes invalid text on unchanged.
    /// </summary>
    internal class NumberErrorReflector : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The number type is the edited property's type, int when there is none.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (null == text)
            {
                return base.ConvertFrom(context, culture, value);
            }
            Type type = context?.PropertyDescriptor?.PropertyType ?? typeof(int);
            try
            {
                return Convert.ChangeType(text.Trim(), type, culture ?? CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return text;
            }
        }
    }
}
