// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The ribbon of a workspace: the tabs it shows, in order.</summary>
    [Serializable]
    public class WSRibbonRoot : CustomizationElement
    {
        private WSRibbonTabSourceReferenceCollection mWorkspaceTabs;

        public WSRibbonRoot(Workspace parent) : base(parent)
        {
        }

        public WSRibbonTabSourceReferenceCollection WorkspaceTabs
        {
            get { return mWorkspaceTabs ?? (mWorkspaceTabs = new WSRibbonTabSourceReferenceCollection(this)); }
        }

        /// <summary>The reference to the tab of the menu group (ignoring case) and id, or null.</summary>
        public WSRibbonTabSourceReference FindTabReference(string menuGroup, string tabId)
        {
            foreach (WSRibbonTabSourceReference tab in WorkspaceTabs)
            {
                if (tab != null && string.Equals(tab.MenuGroup, menuGroup, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(tab.TabId, tabId, StringComparison.Ordinal))
                    return tab;
            }
            return null;
        }
    }
}
