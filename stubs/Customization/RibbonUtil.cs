// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The customization library's ribbon helpers: the images of commands and of the program
    /// (ZWRC_* ids), and the parts of a qualified id "MENUGROUP.ID". The stand-in keeps no image
    /// data, so every image is a blank, transparent placeholder.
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

        /// <summary>
        /// The image with the id, of the section's file or of the program: a blank placeholder,
        /// 32x32 when large, else 16x16. With returnNull, no image name gives null.
        /// </summary>
        public static ImageSource GetImageSource(object custSection = null, string fileName = null, string imageName = null, bool large = false, ImageColorTheme theme = default, bool returnNull = false)
        {
            if (returnNull && string.IsNullOrEmpty(imageName))
                return null;
            int size = large ? 32 : 16;
            BitmapSource image = BitmapSource.Create(size, size, 96, 96, PixelFormats.Bgra32, null, new byte[size * size * 4], size * 4);
            image.Freeze();
            return image;
        }

        /// <summary>A copy of a bitmap image as a GDI+ bitmap; null for no image or one that is not a bitmap.</summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource bitmapSource = imageSource as BitmapSource;
            if (bitmapSource == null)
                return null;
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Position = 0;
                using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(stream))
                {
                    return new System.Drawing.Bitmap(decoded);
                }
            }
        }

        /// <summary>The id part of a qualified id: "ACME.ID_Panel" gives "ID_Panel"; an id without a group is returned as it is.</summary>
        public static string ExtractId(string qualifiedId)
        {
            int dot = qualifiedId == null ? -1 : qualifiedId.IndexOf('.');
            return dot < 0 ? qualifiedId : qualifiedId.Substring(dot + 1);
        }

        /// <summary>The menu group part of a qualified id: "ACME.ID_Panel" gives "ACME"; null when the id names no group.</summary>
        public static string ExtractMenuGroupName(string qualifiedId)
        {
            int dot = qualifiedId == null ? -1 : qualifiedId.IndexOf('.');
            return dot < 0 ? null : qualifiedId.Substring(0, dot);
        }
    }
}
