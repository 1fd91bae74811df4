// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.ObjectModel;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A panel a workspace ribbon tab shows. PanelId is the panel's id, qualified with its menu
    /// group when the panel belongs to another group than the tab.
    /// </summary>
    [Serializable]
    public class WSRibbonPanelSourceReference : CustomizationElement
    {
        private string mPanelId;

        public WSRibbonPanelSourceReference(WSRibbonTabSourceReference parent) : base(parent)
        {
        }

        public string PanelId
        {
            get { return mPanelId; }
            set { mPanelId = value; }
        }

        /// <summary>
        /// The panel in the section of its menu group (the id's qualifier, else the tab's group),
        /// or null.
        /// </summary>
        public RibbonPanelSource FindPanelSource(Collection<CustomizationSection> sections)
        {
            string menuGroup = RibbonUtil.ExtractMenuGroupName(mPanelId);
            if (string.IsNullOrEmpty(menuGroup))
                menuGroup = (Parent as WSRibbonTabSourceReference)?.MenuGroup;
            if (sections == null || string.IsNullOrEmpty(menuGroup))
                return null;
            foreach (CustomizationSection section in sections)
            {
                if (section != null && string.Equals(section.MenuGroupName, menuGroup, StringComparison.OrdinalIgnoreCase))
                    return section.MenuGroup.RibbonRoot.FindPanel(RibbonUtil.ExtractId(mPanelId));
            }
            return null;
        }
    }
}
