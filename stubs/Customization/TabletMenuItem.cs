// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>One cell of a tablet menu: the macro named by MacroID, or none (a blank cell).</summary>
    [Serializable]
    public class TabletMenuItem : CustomizationElement
    {
        private string mMacroID;

        /// <summary>Makes a blank cell of the menu; it is not added to the menu's cells.</summary>
        public TabletMenuItem(TabletMenu tabletMenu) : base(tabletMenu)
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

        /// <summary>Whether the cell has no macro.</summary>
        public bool BlankLine
        {
            get { return string.IsNullOrEmpty(mMacroID); }
        }
    }
}
