// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The menu group's ribbon and quick access toolbars.</summary>
    public partial class MenuGroup
    {
        private QuickAccessToolbarCollection mQuickAccessToolbars;
        private RibbonRoot mRibbonRoot;

        public QuickAccessToolbarCollection QuickAccessToolbars
        {
            get { return mQuickAccessToolbars ?? (mQuickAccessToolbars = new QuickAccessToolbarCollection(this)); }
        }

        public RibbonRoot RibbonRoot
        {
            get { return mRibbonRoot ?? (mRibbonRoot = new RibbonRoot(this)); }
        }
    }
}
