// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar button that runs the command named by MacroID; without a command it is a
    /// separator, or on a tool panel with IsRowBreak the end of a row. A button with no name of
    /// its own shows its command's name.
    /// </summary>
    [Serializable]
    public class ToolbarButton : ToolbarItemBase
    {
        private string mMacroID;
        private bool mIsRowBreak;

        /// <summary>Appends a separator to the tool panel.</summary>
        public ToolbarButton(ToolPanel toolPanel) : this(toolPanel, -1)
        {
        }

        /// <summary>Inserts a separator at the index of the toolbar's items; -1 appends.</summary>
        public ToolbarButton(CustomizationElement parent, int index) : base(parent)
        {
            InsertInto(parent, index);
        }

        /// <summary>Inserts a copy of the button; a command of another file is first copied into the toolbar's file.</summary>
        public ToolbarButton(ToolbarButton source, Toolbar toolbar, int index) : base(toolbar)
        {
            if (source != null)
            {
                base.Name = source.OwnName;
                mIsRowBreak = source.mIsRowBreak;
                mMacroID = MenuContainers.AdoptMacro(source.mMacroID, source.CustomizationSection, CustomizationSection);
            }
            InsertInto(toolbar, index);
        }

        /// <summary>Inserts a button for the command at the index of the toolbar's items; -1 appends.</summary>
        public ToolbarButton(string macroId, string name, CustomizationElement parent, int index) : base(parent)
        {
            mMacroID = macroId;
            base.Name = name;
            InsertInto(parent, index);
        }

        /// <summary>The button's own name, or its command's name when it has none.</summary>
        public override string Name
        {
            get { return base.Name ?? MenuMacroReference?.macro?.Name; }
            set { base.Name = value; }
        }

        /// <summary>The ElementID of the command the button runs.</summary>
        public string MacroID
        {
            get { return mMacroID; }
            set
            {
                mMacroID = value;
                SetIsModified();
            }
        }

        /// <summary>The command, looked up by MacroID in the button's file; null if there is none.</summary>
        public MenuMacro MenuMacroReference
        {
            get { return string.IsNullOrEmpty(mMacroID) ? null : CustomizationSection?.getMenuMacro(mMacroID); }
        }

        /// <summary>Whether the button runs no command.</summary>
        public bool IsSeparator
        {
            get { return string.IsNullOrEmpty(mMacroID); }
        }

        /// <summary>Whether the separator ends a row of a tool panel.</summary>
        public bool IsRowBreak
        {
            get { return mIsRowBreak; }
            set
            {
                mIsRowBreak = value;
                SetIsModified();
            }
        }

        internal string OwnName
        {
            get { return base.Name; }
        }

        /// <summary>Brings the command from the file the button was copied from into its own file.</summary>
        internal void AdoptMacro(CustomizationSection from, CustomizationSection to)
        {
            mMacroID = MenuContainers.AdoptMacro(mMacroID, from, to);
        }
    }
}
