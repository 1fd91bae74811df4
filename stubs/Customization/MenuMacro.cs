// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A command of a macro group: its ElementID is the id that buttons and menu items refer to,
    /// its content is the Macro. Commands of the user group are the user's own; those of the other
    /// groups are the program's (see MacroGroup.IsClassZ).
    /// </summary>
    [Serializable]
    public class MenuMacro : CustomizationElement
    {
        private Macro mMacro;

        /// <summary>Makes a command with the name and adds it to the group.</summary>
        internal MenuMacro(MacroGroup group, string name) : base(group)
        {
            mMacro = new Macro(this, name);
            group.MenuMacros.Add(this);
        }

        public new MacroGroup Parent
        {
            get { return base.Parent as MacroGroup; }
        }

        /// <summary>The command's content.</summary>
        public Macro macro
        {
            get { return mMacro; }
        }

        /// <summary>The command's name, kept by its macro.</summary>
        public override string Name
        {
            get { return mMacro?.Name; }
            set
            {
                if (mMacro != null)
                    mMacro.Name = value;
            }
        }

        /// <summary>Whether the command is the user's own (in the user macro group).</summary>
        public bool isUserSource()
        {
            return Parent != null && !Parent.IsClassZ();
        }

        /// <summary>Whether the command is one of the program's (in a macro group other than the user's).</summary>
        public bool isCitizenZ()
        {
            return Parent != null && Parent.IsClassZ();
        }

        /// <summary>Whether the command's content was changed.</summary>
        public bool isModified()
        {
            return mMacro != null && mMacro.IsModified;
        }

        /// <summary>Takes the content of the other command; the id and group stay.</summary>
        public void Replace(MenuMacro other)
        {
            if (other?.macro == null || mMacro == null || other == this)
                return;
            mMacro.CopyFrom(other.macro);
        }
    }
}
