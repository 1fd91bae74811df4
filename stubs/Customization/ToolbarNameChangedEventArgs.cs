// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Raised by Toolbar.ToolbarNameChanged when the toolbar is renamed.</summary>
    public class ToolbarNameChangedEventArgs : EventArgs
    {
        public ToolbarNameChangedEventArgs(Toolbar toolbar)
        {
            ToolbarChanged = toolbar;
        }

        /// <summary>The renamed toolbar, with its new name.</summary>
        public Toolbar ToolbarChanged { get; private set; }
    }
}
