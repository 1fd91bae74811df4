/*
 * Turns a MessageBoxImage into the icon source for MessageWindow. Only Exclamation, which shares
 * its value with Warning, gives an image, loaded through RibbonUtil. None, Hand, Question,
 * Asterisk and any other value give null, so no icon is shown. The conversion is one-way, and
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    public class MessageBoxImageToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
            {
                return null;
            }
            // A non-null value that is not a MessageBoxImage makes this cast throw.
            MessageBoxImage messageBoxImage = (MessageBoxImage)value;
            ImageSource imageSource = null;
            switch (messageBoxImage)
            {
                case MessageBoxImage.None:
                    return null;
                case MessageBoxImage.Hand:
                    imageSource = null;
                    break;
                case MessageBoxImage.Question:
                    imageSource = null;
                    break;
                case MessageBoxImage.Exclamation:
                    imageSource = EvnoTec.ZaldeLix.Ribbon.RibbonUtil.GetImageSource(null, null, "ZWRC_CUIWARNING", true, Ribbon.RibbonUtil.ImageColorTheme.Default, false);
                    break;
                case MessageBoxImage.Asterisk:
                    imageSource = null;
                    break;
                default:
                    return null;
            }
            return imageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
