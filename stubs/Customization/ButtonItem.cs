// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>One button of a group: the macro named by MacroID, or none (a blank button).</summary>
    [Serializable]
    public class ButtonItem : CustomizationElement
    {
        private string mMacroID;

        public ButtonItem() : base(null)
        {
        }

        public string MacroID
        {
            get { return mMacroID; }
            set
            {
                mMacroID = value;
                SetIsModified();
            }
        }

        /// <summary>Whether the button has no macro.</summary>
        public bool BlankLine
        {
            get { return string.IsNullOrEmpty(mMacroID); }
        }
    }
}
