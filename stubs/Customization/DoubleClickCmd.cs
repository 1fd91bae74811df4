// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The command of a double-click action: the macro named by MacroID.</summary>
    [Serializable]
    public class DoubleClickCmd : CustomizationReference
    {
        /// <summary>
        /// Makes the command of the action from a macro, or from another command whose macro it
        /// takes, and sets it as the action's command.
        /// </summary>
        public DoubleClickCmd(DoubleClickAction action, CustomizationElement macroElement) : base(action)
        {
            CustomizationReference reference = macroElement as CustomizationReference;
            MacroID = reference != null ? reference.MacroID : macroElement?.ElementID;
            if (action != null)
                action.DoubleClickCmd = this;
        }
    }
}
