// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
using System;

namespace EvnoTec.Windows
{
    /// <summary>Tells which ribbon item was selected.</summary>
    public class RibbonItemSelectionChangedEventArgs : EventArgs
    {
        private readonly RibbonItem mNewSelectedItem;

        public RibbonItemSelectionChangedEventArgs(RibbonItem newSelectedItem)
        {
            mNewSelectedItem = newSelectedItem;
        }

        /// <summary>The item now selected, or null.</summary>
        public RibbonItem NewSelectedItem
        {
            get { return mNewSelectedItem; }
        }
    }
}
