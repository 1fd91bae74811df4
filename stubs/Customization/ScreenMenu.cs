// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A screen menu of a menu group: its lines, in order, how many it shows and from which line.</summary>
    [Serializable]
    public class ScreenMenu : CustomizationElement
    {
        private ScreenMenuItemCollection mScreenMenuItems;
        private int mNumLines;
        private int mStartLine;

        public ScreenMenu() : base(null)
        {
        }

        public new MenuGroup Parent
        {
            get { return base.Parent as MenuGroup; }
        }

        public ScreenMenuItemCollection ScreenMenuItems
        {
            get { return mScreenMenuItems ?? (mScreenMenuItems = new ScreenMenuItemCollection(this)); }
        }

        public int NumLines
        {
            get { return mNumLines; }
            set { mNumLines = value; }
        }

        public int StartLine
        {
            get { return mStartLine; }
            set { mStartLine = value; }
        }
    }
}
