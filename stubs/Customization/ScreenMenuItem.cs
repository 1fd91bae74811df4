// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>One line of a screen menu: the macro named by MacroID, or none (a blank line).</summary>
    [Serializable]
    public class ScreenMenuItem : CustomizationElement
    {
        private string mMacroID;

        public ScreenMenuItem() : base(null)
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

        /// <summary>Whether the line has no macro.</summary>
        public bool BlankLine
        {
            get { return string.IsNullOrEmpty(mMacroID); }
        }
    }
}
