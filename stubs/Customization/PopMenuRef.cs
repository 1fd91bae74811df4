// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A menu item that opens a submenu, named by the submenu's ElementID.</summary>
    [Serializable]
    public class PopMenuRef : PopMenuItemBase
    {
        private string mMenuReference;

        /// <summary>Inserts an item that opens the submenu at the index of the parent menu's items; -1 appends.</summary>
        public PopMenuRef(PopMenu subMenu, PopMenu parentMenu, int index) : base(parentMenu)
        {
            mMenuReference = subMenu?.ElementID;
            InsertInto(parentMenu, index);
        }

        /// <summary>The ElementID of the submenu (see CustomizationSection.getPopMenu).</summary>
        public string MenuReference
        {
            get { return mMenuReference; }
            set
            {
                mMenuReference = value;
                SetIsModified();
            }
        }
    }
}
