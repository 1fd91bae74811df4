// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An item of a menu: a command, a separator or a submenu.</summary>
    [Serializable]
    public class PopMenuItemBase : CustomizationElement
    {
        protected PopMenuItemBase(PopMenu popMenu) : base(popMenu)
        {
        }

        /// <summary>Inserts the item at the index of the menu's items; -1 or out of range appends.</summary>
        protected void InsertInto(PopMenu popMenu, int index)
        {
            popMenu?.PopMenuItems.Insert(index, this);
        }
    }
}
