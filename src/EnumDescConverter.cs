/*
 * Shows enum values in the property grid and the lists by localized names. The name of a value is
 * the string whose resource key is the value's [Description], or "IDS_" + the value's name when it
 * has none; without such a string it is the value's own name. Text converts back to the value whose
 * name (localized or plain) it is. The enum type is the edited property's type when the grid gives
 * one, else the type given to the constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Converts enum values to and from their localized names.
    /// </summary>
    internal class EnumDescConverter : TypeConverter
    {
        /// <summary>
        /// The enum type given to the constructor; null when created without one.
        /// </summary>
        private readonly Type mEnumType;

        /// <summary>
        /// Used when the converter is created by type name; the enum type then comes from the
        /// edited property.
        /// </summary>
        public EnumDescConverter()
        {
        }

        /// <summary>
        /// Used by TypeDescriptor for a [TypeConverter] on an enum, and by the property grid,
        /// with the enum (property) type.
        /// </summary>
        public EnumDescConverter(Type type)
        {
            mEnumType = type;
        }

        /// <summary>
        /// The localized name of a value: the string of its [Description] key or of
        /// "IDS_" + its name, or its name when there is no such string.
        /// </summary>
        internal static string GetDisplayName(object value)
        {
            string name = value.ToString();
            string key = "IDS_" + name;
            if (value is Enum)
            {
                System.Reflection.FieldInfo field = value.GetType().GetField(name);
                DescriptionAttribute description = null == field ? null
                    : Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (null != description)
                {
                    key = description.Description;
                }
            }
            string text = LocalResources.GetString(key);
            return string.IsNullOrEmpty(text) ? name : text;
        }

        /// <summary>
        /// The edited property's type if it is an enum, else the constructor's type.
        /// </summary>
        private Type getEnumType(ITypeDescriptorContext context)
        {
            Type type = context?.PropertyDescriptor?.PropertyType;
            return (null != type && type.IsEnum) ? type : mEnumType;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = (value as string)?.Trim();
            Type type = getEnumType(context);
            if (null == text || null == type)
            {
                return base.ConvertFrom(context, culture, value);
            }
            foreach (object item in Enum.GetValues(type))
            {
                if (string.Equals(GetDisplayName(item), text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return item;
                }
            }
            // A plain value name or number; anything else throws, and the grid shows the error.
            return Enum.Parse(type, text, true);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum)
            {
                return GetDisplayName(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The grid offers the enum's values in a drop-down list.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return null != getEnumType(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Type type = getEnumType(context);
            return null == type ? null : new StandardValuesCollection(Enum.GetValues(type));
        }
    }
}
