// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.ObjectModel;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon tab a workspace shows, named by menu group and tab id, with the panels it shows
    /// (none listed: the tab's own panels).
    /// </summary>
    [Serializable]
    public class WSRibbonTabSourceReference : CustomizationElement
    {
        private string mMenuGroup;
        private string mTabId;
        private WSRibbonPanelSourceReferenceCollection mPanels;
        [NonSerialized] private RibbonTabSource mTabSource;

        public WSRibbonTabSourceReference(WSRibbonRoot parent) : base(parent)
        {
        }

        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { mMenuGroup = value; }
        }

        public string TabId
        {
            get { return mTabId; }
            set { mTabId = value; }
        }

        public WSRibbonPanelSourceReferenceCollection Panels
        {
            get { return mPanels ?? (mPanels = new WSRibbonPanelSourceReferenceCollection(this)); }
        }

        /// <summary>
        /// The tab referred to. Until it is set, it is looked up in the reference's own file, the
        /// file that lists that one as partial, and its partial files.
        /// </summary>
        public RibbonTabSource TabSource
        {
            get
            {
                if (mTabSource == null)
                    mTabSource = FindTabSource(SectionsInReach());
                return mTabSource;
            }
            set { mTabSource = value; }
        }

        /// <summary>A reference to the tab with one panel reference for each panel of the tab; it has no parent yet.</summary>
        public static WSRibbonTabSourceReference Create(RibbonTabSource tab)
        {
            if (tab == null)
                return null;
            WSRibbonTabSourceReference reference = new WSRibbonTabSourceReference(null);
            reference.mMenuGroup = tab.MenuGroup?.Name;
            reference.mTabId = tab.ElementID;
            reference.mTabSource = tab;
            reference.AddMissingPanels(tab);
            return reference;
        }

        /// <summary>A copy with copies of the panel references; it has no parent yet.</summary>
        public WSRibbonTabSourceReference Clone()
        {
            WSRibbonTabSourceReference copy = ElementCopier.Copy(this, null);
            copy.mTabSource = mTabSource;
            return copy;
        }

        public void SetParent(WSRibbonRoot root)
        {
            Parent = root;
        }

        /// <summary>The tab in the section of this reference's menu group (ignoring case), or null.</summary>
        public RibbonTabSource FindTabSource(Collection<CustomizationSection> sections)
        {
            if (sections == null)
                return null;
            foreach (CustomizationSection section in sections)
            {
                if (section != null && string.Equals(section.MenuGroupName, mMenuGroup, StringComparison.OrdinalIgnoreCase))
                    return section.MenuGroup.RibbonRoot.FindTab(mTabId);
            }
            return null;
        }

        /// <summary>Adds a panel reference for each panel of the tab that the reference does not list.</summary>
        internal void AddMissingPanels(RibbonTabSource tab)
        {
            foreach (object item in tab.Items)
            {
                RibbonPanelSourceReference panel = item as RibbonPanelSourceReference;
                if (panel == null || HasPanel(panel.PanelId))
                    continue;
                WSRibbonPanelSourceReference reference = new WSRibbonPanelSourceReference(this);
                reference.PanelId = panel.PanelId;
                Panels.Add(reference);
            }
        }

        private bool HasPanel(string panelId)
        {
            foreach (WSRibbonPanelSourceReference panel in Panels)
            {
                if (string.Equals(panel.PanelId, panelId, StringComparison.Ordinal))
                    return true;
            }
            return false;
        }

        private Collection<CustomizationSection> SectionsInReach()
        {
            CustomizationSection section = CustomizationSection;
            if (section == null)
                return null;
            CustomizationSection main = section.ParentCUI ?? section;
            Collection<CustomizationSection> sections = new Collection<CustomizationSection> { main };
            foreach (CustomizationSection partial in main.getPartialCUIs())
                sections.Add(partial);
            return sections;
        }
    }
}
