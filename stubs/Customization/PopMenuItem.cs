// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A menu item that runs the command named by MacroID, or without a command a separator. An
    /// item with no name of its own shows its command's name.
    /// </summary>
    [Serializable]
    public class PopMenuItem : PopMenuItemBase
    {
        private string mMacroID;

        /// <summary>Inserts a separator at the index of the menu's items; -1 appends.</summary>
        public PopMenuItem(PopMenu popMenu, int index) : base(popMenu)
        {
            InsertInto(popMenu, index);
        }

        /// <summary>Inserts an item for the command at the index of the menu's items; -1 appends.</summary>
        public PopMenuItem(string macroId, string name, PopMenu popMenu, int index) : base(popMenu)
        {
            mMacroID = macroId;
            base.Name = name;
            InsertInto(popMenu, index);
        }

        /// <summary>The item's own name, or its command's name when it has none.</summary>
        public override string Name
        {
            get { return base.Name ?? MenuMacroReference?.macro?.Name; }
            set { base.Name = value; }
        }

        /// <summary>The ElementID of the command the item runs.</summary>
        public string MacroID
        {
            get { return mMacroID; }
            set
            {
                mMacroID = value;
                SetIsModified();
            }
        }

        /// <summary>The command, looked up by MacroID in the item's file; null if there is none.</summary>
        public MenuMacro MenuMacroReference
        {
            get { return string.IsNullOrEmpty(mMacroID) ? null : CustomizationSection?.getMenuMacro(mMacroID); }
        }

        /// <summary>Whether the item runs no command.</summary>
        public bool IsSeparator
        {
            get { return string.IsNullOrEmpty(mMacroID); }
        }

        internal string OwnName
        {
            get { return base.Name; }
        }

        /// <summary>Brings the command from the file the item was copied from into its own file.</summary>
        internal void AdoptMacro(CustomizationSection from, CustomizationSection to)
        {
            mMacroID = MenuContainers.AdoptMacro(mMacroID, from, to);
        }
    }
}
