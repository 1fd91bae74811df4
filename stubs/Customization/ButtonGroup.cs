// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The buttons of one click variant. Groups 1 to 4 are the fixed ones (click, Shift+click,
    /// Ctrl+click, Ctrl+Shift+click); groups of higher numbers are custom and named by their first
    /// alias.
    /// </summary>
    [Serializable]
    public class ButtonGroup : CustomizationElement
    {
        private int mNumber;
        private ButtonItemCollection mButtonItems;
        private StringCollection mAliases;

        public ButtonGroup() : base(null)
        {
        }

        /// <summary>The number of the group.</summary>
        public int Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }

        public ButtonItemCollection ButtonItems
        {
            get { return mButtonItems ?? (mButtonItems = new ButtonItemCollection(this)); }
        }

        public StringCollection Aliases
        {
            get { return mAliases ?? (mAliases = new StringCollection()); }
        }
    }
}
