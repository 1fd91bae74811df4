// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A tablet menu: Rows by Columns cells, stored row by row in TabletMenuItems.
    /// </summary>
    [Serializable]
    public class TabletMenu : CustomizationElement
    {
        private int mRows;
        private int mColumns;
        private int mTabletArea;
        private TabletMenuItemCollection mTabletMenuItems;

        public TabletMenu() : base(null)
        {
        }

        public int Rows
        {
            get { return mRows; }
            set
            {
                mRows = value;
                SetIsModified();
            }
        }

        public int Columns
        {
            get { return mColumns; }
            set
            {
                mColumns = value;
                SetIsModified();
            }
        }

        /// <summary>The tablet area the menu takes.</summary>
        public int TabletArea
        {
            get { return mTabletArea; }
            set { mTabletArea = value; }
        }

        public TabletMenuItemCollection TabletMenuItems
        {
            get { return mTabletMenuItems ?? (mTabletMenuItems = new TabletMenuItemCollection(this)); }
        }
    }
}
