// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A keyboard shortcut: a key that runs the macro named by MacroID.
    /// </summary>
    [Serializable]
    public class MenuAccelerator : CustomizationReference, IShortcutKey
    {
        private string mAcceleratorShortcutKey;

        /// <summary>Makes an accelerator for the macro and inserts it at the index of the group's accelerators.</summary>
        public MenuAccelerator(MenuMacro macro, MenuGroup menuGroup, int index) : base(menuGroup)
        {
            MacroID = macro?.ElementID;
            menuGroup.Accelerators.Insert(index, this);
        }

        /// <summary>The key, such as "CTRL+SHIFT+K"; a change raises MenuGroup.ShortcutKeyChanged.</summary>
        public string AcceleratorShortcutKey
        {
            get { return mAcceleratorShortcutKey; }
            set
            {
                if (mAcceleratorShortcutKey == value)
                    return;
                mAcceleratorShortcutKey = value;
                SetIsModified();
                (Parent as MenuGroup)?.OnShortcutKeyChanged(this, ShortcutKeyChangeAction.Accelerator);
            }
        }

        /// <summary>The key combination; empty for an accelerator that has none yet.</summary>
        public string ShortcutKey()
        {
            return mAcceleratorShortcutKey ?? "";
        }

        /// <summary>The name of the macro the key runs.</summary>
        public string ShortcutName()
        {
            return MenuMacroReference?.macro?.Name;
        }
    }
}
