/*
 * Converts between string collections and comma-separated text for the component-model type
 * system: a collection joins into ", "-separated text and text splits on commas into a trimmed
 * string array with empty parts dropped. A second converter reports that it can convert nothing
 * and gives null as its string form.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Automation;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Converts to/from a delimited string (e.g. "Red, Green, Blue"), and
    /// string arrays.
    /// </summary>
    internal class StringCollectionConverter : CollectionConverter
    {
        /// <summary>Get the string representation of an object.</summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                ICollection col = value as ICollection;
                if (col != null)
                {
                    // The capacity of ten characters per element is only an initial size guess.
                    StringBuilder text = new StringBuilder(col.Count * 10);
                    // Each element is cast to string, so a non-string element throws; a null
                    // element appends nothing, giving for example "a, , b" for a, null, b.
                    foreach (string elem in col)
                    {
                        // The separator depends on the text written so far, so leading empty or
                        // null elements add no separator: "", "a" gives "a".
                        if (text.Length > 0)
                        {
                            text.Append(", ");
                        }
                        text.Append(elem);
                    }
                    return text.ToString();
                }
            }
            // Values that are not collections, or targets other than string, go to the base
            // converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>Convert string representation to new object.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null)
            {
                // " Red, ,Green,, Blue " splits into five parts and yields Red, Green and Blue; an
                // empty string yields an empty array.
                string[] parts = str.Split(new char[] { ',' });
                int j = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    string part = parts[i].Trim();
                    if (part.Length > 0)
                    {
                        parts[i] = part;
                        j++;
                    }
                    else
                    {
                        // Empty parts are marked null in the first pass so the second pass can
                        // size and fill the result without them.
                        parts[i] = null;
                    }
                }
                string[] vals = new string[j];
                j = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i] != null)
                    {
                        vals[j] = parts[i];
                        j++;
                    }
                }
                return vals;
            }
            else
            {
                // Non-string input falls back to the base collection converter.
                return base.ConvertFrom(context, culture, value);
            }
        }
    }

    /// <summary>
    /// Type converter that supports no conversions.
    /// </summary>
    internal class DefaultGroupConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Reports no source type as convertible, so no value of this type can be converted
            // from text.
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return false;
        }

        public override string ToString()
        {
            // Returns null instead of the default type name.
            return null;
        }
    }
}
