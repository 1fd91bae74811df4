// Stand-in for the ZaldeLix CAD program's API (its ribbon library); not part of the editor.
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Ribbon
{
    /// <summary>
    /// The ribbon library's image helper, as the editor calls it by its full name; the same as
    /// the customization library's <see cref="Customization.RibbonUtil"/>.
    /// </summary>
    public static class RibbonUtil
    {
        /// <summary>The colour theme an image is drawn for.</summary>
        public enum ImageColorTheme
        {
            Default,
            Light,
            Dark,
            ZERO,
            LIGHT,
            DARF,
            colorBackground,
            colorForeground
        }

        /// <summary>The image with the id: a blank placeholder, see <see cref="Customization.RibbonUtil.GetImageSource"/>.</summary>
        public static ImageSource GetImageSource(object custSection, string fileName, string imageName, bool large, ImageColorTheme theme, bool returnNull)
        {
            return Customization.RibbonUtil.GetImageSource(custSection, fileName, imageName, large, (Customization.RibbonUtil.ImageColorTheme)theme, returnNull);
        }
    }
}
