// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Raised by MenuGroup.MacroNameChanged when a macro of the group is renamed.</summary>
    public delegate void MacroNameChangedEventHandler(object sender, MacroNameChangedEventArgs e);

    public class MacroNameChangedEventArgs : EventArgs
    {
        public MacroNameChangedEventArgs(Macro macro)
        {
            MacroChanged = macro;
        }

        /// <summary>The renamed macro, with its new name.</summary>
        public Macro MacroChanged { get; private set; }
    }
}
