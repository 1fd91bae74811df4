/*
 * Shows true and false in the property grid by the localized strings "IDS_True" and "IDS_False"
 * (or "True" and "False" when there are none), and converts either form back.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Converts booleans to and from localized names.
    /// </summary>
    internal class LocalizedBooleanConverter : BooleanConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = (value as string)?.Trim();
            if (null != text)
            {
                if (string.Equals(EnumDescConverter.GetDisplayName(true), text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(EnumDescConverter.GetDisplayName(false), text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return EnumDescConverter.GetDisplayName(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
