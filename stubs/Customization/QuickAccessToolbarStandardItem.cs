// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>One of the host's standard quick access toolbar commands (new, open, save...), referred to by its control id.</summary>
    [Serializable]
    public class QuickAccessToolbarStandardItem : RibbonControlBase
    {
        protected QuickAccessToolbarStandardItem()
        {
        }

        public QuickAccessToolbarStandardItem(QuickAccessToolbar parent) : base(parent)
        {
        }
    }
}
