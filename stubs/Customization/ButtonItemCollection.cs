// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The buttons of a group, in button order.</summary>
    [Serializable]
    public class ButtonItemCollection : CustomizationCollection
    {
        public ButtonItemCollection(ButtonGroup owner) : base(owner)
        {
        }
    }
}
