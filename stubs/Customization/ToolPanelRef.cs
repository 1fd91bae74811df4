// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The link from a dashboard panel to the tool panel of one of its halves.</summary>
    [Serializable]
    public class ToolPanelRef : CustomizationElement
    {
        private ToolPanel mToolPanel;
        private PanelPosition mPosition;

        /// <summary>Makes the tool panel the upper (Default) or lower (LowerLeft) half of the panel.</summary>
        public ToolPanelRef(ToolPanel toolPanel, Panel panel, PanelPosition position) : base(panel)
        {
            mToolPanel = toolPanel;
            mPosition = position;
            panel?.SetToolPanelRef(this);
        }

        public ToolPanel ToolPanel
        {
            get { return mToolPanel; }
            internal set { mToolPanel = value; }
        }

        public PanelPosition Position
        {
            get { return mPosition; }
        }
    }
}
