// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>A gallery of the live ribbon.</summary>
    public class RibbonGallery : RibbonItem
    {
        private GalleryDisplayMode mDisplayMode;

        public GalleryDisplayMode DisplayMode
        {
            get { return mDisplayMode; }
            set { mDisplayMode = value; }
        }
    }
}
