// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A temporary override: a key that runs the macro named by MacroID while it is held. The key
    /// is written as key names joined by "+", such as "SHIFT+A"; "SHIFT" or "LSHIFT" stands for the
    /// left shift key and "RSHIFT" for the right one.
    /// </summary>
    [Serializable]
    public class TemporaryOverride : CustomizationReference, IShortcutKey
    {
        private string mOverrideShortcutKey;

        /// <summary>Makes a copy of the source and inserts it at the index of the group's overrides.</summary>
        public TemporaryOverride(MenuGroup menuGroup, TemporaryOverride source, int index) : base(menuGroup)
        {
            if (source != null)
            {
                Name = source.Name;
                MacroID = source.MacroID;
                mOverrideShortcutKey = source.mOverrideShortcutKey;
            }
            menuGroup.TemporaryOverrides.Insert(index, this);
        }

        /// <summary>The key; a change raises MenuGroup.ShortcutKeyChanged.</summary>
        public string OverrideShortcutKey
        {
            get { return mOverrideShortcutKey; }
            set
            {
                if (mOverrideShortcutKey == value)
                    return;
                mOverrideShortcutKey = value;
                SetIsModified();
                (Parent as MenuGroup)?.OnShortcutKeyChanged(this, ShortcutKeyChangeAction.TemporaryOverride);
            }
        }

        public string ShortcutKey()
        {
            return mOverrideShortcutKey;
        }

        public string ShortcutName()
        {
            return Name;
        }

        public bool IsShiftKey()
        {
            return IsLeftShiftKey() || IsRightShiftKey();
        }

        public bool IsLeftShiftKey()
        {
            return HasKey("SHIFT") || HasKey("LSHIFT");
        }

        public bool IsRightShiftKey()
        {
            return HasKey("RSHIFT");
        }

        /// <summary>Takes the key and the macro of the other override; the name stays.</summary>
        public void Replace(TemporaryOverride other)
        {
            MacroID = other.MacroID;
            OverrideShortcutKey = other.OverrideShortcutKey;
        }

        private bool HasKey(string keyName)
        {
            if (mOverrideShortcutKey == null)
                return false;
            foreach (string part in mOverrideShortcutKey.Split('+'))
            {
                if (string.Equals(part.Trim(), keyName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
