// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The items of a toolbar or tool panel.</summary>
    [Serializable]
    public class ToolbarItemCollection : CustomizationCollection
    {
        public ToolbarItemCollection(Toolbar owner) : base(owner)
        {
        }

        public new ToolbarItemBase this[int index]
        {
            get { return (ToolbarItemBase)List[index]; }
        }

        /// <summary>Inserts the item at the index; -1 or out of range appends.</summary>
        public void Insert(int index, ToolbarItemBase item)
        {
            base.Insert(index, item);
        }

        /// <summary>
        /// Inserts a copy of the item in front of insertBefore (at the end with none); a command
        /// of another file is first copied into this file. Returns the copy.
        /// </summary>
        public CustomizationElement Clone(ToolbarItemBase source, object insertBefore)
        {
            if (source == null)
                return null;
            ToolbarItemBase copy = ElementCopier.Copy(source, OwnerElement);
            (copy as ToolbarButton)?.AdoptMacro(source.CustomizationSection, OwnerElement?.CustomizationSection);
            InsertBefore(copy, insertBefore);
            return copy;
        }
    }
}
