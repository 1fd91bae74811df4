// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The LISP files a menu group loads: their file names, in load order.</summary>
    [Serializable]
    public class LspFileCollection : CustomizationCollection
    {
        public LspFileCollection(MenuGroup owner) : base(owner)
        {
        }
    }
}
