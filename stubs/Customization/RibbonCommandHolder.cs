// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A slot that holds one command: the id of a macro of the file or of a host ribbon control.
    /// </summary>
    [Serializable]
    public class RibbonCommandHolder : RibbonItem
    {
        private string mCommandID;

        protected RibbonCommandHolder()
        {
        }

        public RibbonCommandHolder(CustomizationElement parent) : base(parent)
        {
        }

        /// <summary>The macro or control id; null when the slot is empty.</summary>
        public string CommandID
        {
            get { return mCommandID; }
            set { mCommandID = value; }
        }

        /// <summary>Holds, in the target file, the same command as in the file it was copied from.</summary>
        internal void AdoptMacro(CustomizationSection from, CustomizationSection to)
        {
            mCommandID = MenuContainers.AdoptMacro(mCommandID, from, to);
        }

        /// <summary>
        /// Takes the command of a macro, of a command button, of a ribbon control (its id) or the
        /// whole state of another holder. A macro of another file is first copied into this one.
        /// </summary>
        public override void CopyFrom(CustomizationElement source)
        {
            if (source == this)
                return;
            MenuMacro menuMacro = source as MenuMacro ?? (source as Macro)?.Parent as MenuMacro;
            RibbonCommandButton button = source as RibbonCommandButton;
            if (source is RibbonCommandHolder)
            {
                base.CopyFrom(source);
                mCommandID = ((RibbonCommandHolder)source).mCommandID;
            }
            else if (menuMacro != null)
            {
                mCommandID = AdoptMacro(menuMacro);
            }
            else if (button != null)
            {
                mCommandID = AdoptMacro(button.MenuMacroReference) ?? button.MacroId;
            }
            else if (source is RibbonControlBase)
            {
                mCommandID = ((RibbonControlBase)source).Id;
            }
            else
            {
                return;
            }
            SetIsModified();
        }
    }
}
