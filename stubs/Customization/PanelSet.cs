// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The dashboard panels of a menu group.</summary>
    [Serializable]
    public class PanelSet : CustomizationElement
    {
        private PanelCollection mPanels;

        public PanelSet(MenuGroup menuGroup) : base(menuGroup)
        {
        }

        public PanelCollection Panels
        {
            get { return mPanels ?? (mPanels = new PanelCollection(this)); }
        }
    }
}
