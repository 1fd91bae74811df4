// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An item of a toolbar or tool panel: a button, separator, control or flyout.</summary>
    [Serializable]
    public class ToolbarItemBase : CustomizationElement
    {
        protected ToolbarItemBase(CustomizationElement parent) : base(parent)
        {
        }

        /// <summary>The toolbar or tool panel that holds the item.</summary>
        public new Toolbar Parent
        {
            get { return base.Parent as Toolbar; }
        }

        /// <summary>Inserts the item at the index of the toolbar's items; -1 or out of range appends.</summary>
        protected void InsertInto(CustomizationElement parent, int index)
        {
            (parent as Toolbar)?.ToolbarItems.Insert(index, this);
        }
    }
}
