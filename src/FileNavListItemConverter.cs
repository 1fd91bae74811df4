using System;
using System.Windows.Data;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A custom converter that returns the first element of an object array as a string (the icon path).
    /// </summary>
    public class FileNavListItemConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] o = value as object[];
            if (null == o) { return null; }

            // An empty array throws here; an element that is not a string gives null.
            return (o[0] as string);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
