// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The keyboard shortcuts of a menu group; additions and removals raise MenuGroup.ShortcutKeyChanged.</summary>
    [Serializable]
    public class AcceleratorCollection : CustomizationCollection
    {
        public AcceleratorCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>Inserts a copy of the accelerator before the given one, or at the end.</summary>
        public CustomizationElement Clone(MenuAccelerator source, MenuAccelerator insertBefore)
        {
            return CopyBefore(source, insertBefore);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            (OwnerElement as MenuGroup)?.OnShortcutKeyChanged(value as IShortcutKey, ShortcutKeyChangeAction.Accelerator);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            (OwnerElement as MenuGroup)?.OnShortcutKeyChanged(value as IShortcutKey, ShortcutKeyChangeAction.Accelerator);
        }
    }
}
