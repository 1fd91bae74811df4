// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Raised by MenuGroup.ShortcutKeyChanged when a key changes, is added or is removed.</summary>
    public class ShortcutKeyChangedEventArgs : EventArgs
    {
        public ShortcutKeyChangedEventArgs(IShortcutKey shortcutKey, ShortcutKeyChangeAction action)
        {
            ShortcutKeyChanged = shortcutKey;
            ShortcutKeyAction = action;
        }

        public IShortcutKey ShortcutKeyChanged { get; private set; }

        public ShortcutKeyChangeAction ShortcutKeyAction { get; private set; }
    }
}
