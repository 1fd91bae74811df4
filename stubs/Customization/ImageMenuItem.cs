// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>One slide of an image menu: the macro named by MacroID and the slide shown for it.</summary>
    [Serializable]
    public class ImageMenuItem : CustomizationElement
    {
        private string mMacroID;
        private string mSlideLibrary;
        private string mSlideName;

        /// <summary>Makes a slide for the macro, named after it, and inserts it at the index of the menu's slides.</summary>
        public ImageMenuItem(ImageMenu imageMenu, MenuMacro macro, int index) : base(imageMenu)
        {
            mMacroID = macro?.ElementID;
            Name = macro?.macro?.Name;
            imageMenu.ImageMenuItems.Insert(index, this);
        }

        public string MacroID
        {
            get { return mMacroID; }
            set
            {
                mMacroID = value;
                SetIsModified();
            }
        }

        public string SlideLibrary
        {
            get { return mSlideLibrary; }
            set
            {
                mSlideLibrary = value;
                SetIsModified();
            }
        }

        public string SlideName
        {
            get { return mSlideName; }
            set
            {
                mSlideName = value;
                SetIsModified();
            }
        }
    }
}
