// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The temporary overrides of a menu group; additions and removals raise MenuGroup.ShortcutKeyChanged.</summary>
    [Serializable]
    public class TemporaryOverrideCollection : CustomizationCollection
    {
        public TemporaryOverrideCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>Inserts a copy of the override before the given one, or at the end; a taken name gets a free one.</summary>
        public CustomizationElement Clone(TemporaryOverride source, TemporaryOverride insertBefore)
        {
            ContainerCloneAction action = ContainerCloneAction.Rename;
            return CloneElement(source, insertBefore, ref action);
        }

        public TemporaryOverride FindTemporaryOverrideWithName(string name)
        {
            return FindByName(name) as TemporaryOverride;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            (OwnerElement as MenuGroup)?.OnShortcutKeyChanged(value as IShortcutKey, ShortcutKeyChangeAction.TemporaryOverride);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            (OwnerElement as MenuGroup)?.OnShortcutKeyChanged(value as IShortcutKey, ShortcutKeyChangeAction.TemporaryOverride);
        }
    }
}
