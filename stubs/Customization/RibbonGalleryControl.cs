// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A host ribbon gallery, referred to by its control id.</summary>
    [Serializable]
    public class RibbonGalleryControl : RibbonControlBase
    {
        private GalleryDisplayMode mDisplayMode;

        protected RibbonGalleryControl()
        {
        }

        public RibbonGalleryControl(CustomizationElement parent) : base(parent)
        {
        }

        public GalleryDisplayMode DisplayMode
        {
            get { return mDisplayMode; }
            set { mDisplayMode = value; }
        }

        public override void CopyFrom(CustomizationElement source)
        {
            base.CopyFrom(source);
            RibbonGalleryControl gallery = source as RibbonGalleryControl;
            if (gallery != null && gallery != this)
                mDisplayMode = gallery.mDisplayMode;
        }
    }
}
