// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.ObjectModel;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A file's ribbon: its tabs, its panels and its contextual tab selectors, with lookups by id
    /// and alias.
    /// </summary>
    [Serializable]
    public class RibbonRoot : RootRibbon
    {
        private RibbonTabSourceCollection mRibbonTabSources;
        private RibbonPanelSourceCollection mRibbonPanelSources;
        private RibbonTabSelectorCollection mRibbonTabSelectors;

        public RibbonRoot(MenuGroup menuGroup) : base(menuGroup)
        {
        }

        public RibbonTabSourceCollection RibbonTabSources
        {
            get { return mRibbonTabSources ?? (mRibbonTabSources = new RibbonTabSourceCollection(this)); }
        }

        public RibbonPanelSourceCollection RibbonPanelSources
        {
            get { return mRibbonPanelSources ?? (mRibbonPanelSources = new RibbonPanelSourceCollection(this)); }
        }

        public RibbonTabSelectorCollection RibbonTabSelectors
        {
            get { return mRibbonTabSelectors ?? (mRibbonTabSelectors = new RibbonTabSelectorCollection(this)); }
        }

        /// <summary>The panel with this element id, or null.</summary>
        public RibbonPanelSource FindPanel(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            foreach (RibbonPanelSource panel in RibbonPanelSources)
            {
                if (panel.ElementID == id)
                    return panel;
            }
            return null;
        }

        /// <summary>The first panel that carries this alias (ignoring case), or null.</summary>
        public RibbonPanelSource FindPanelWithAlias(string alias)
        {
            if (string.IsNullOrEmpty(alias))
                return null;
            foreach (RibbonPanelSource panel in RibbonPanelSources)
            {
                foreach (string panelAlias in panel.Aliases)
                {
                    if (string.Equals(panelAlias, alias, StringComparison.OrdinalIgnoreCase))
                        return panel;
                }
            }
            return null;
        }

        /// <summary>The tab with this element id, or null.</summary>
        public RibbonTabSource FindTab(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            foreach (RibbonTabSource tab in RibbonTabSources)
            {
                if (tab.ElementID == id)
                    return tab;
            }
            return null;
        }

        /// <summary>The panel with this id in the ribbon of the section whose menu group has this name (ignoring case).</summary>
        public static RibbonPanelSource FindPanelSource(Collection<CustomizationSection> sections, string menuGroupName, string id)
        {
            if (sections == null)
                return null;
            foreach (CustomizationSection section in sections)
            {
                if (section?.MenuGroup != null && string.Equals(section.MenuGroupName, menuGroupName, StringComparison.OrdinalIgnoreCase))
                    return section.MenuGroup.RibbonRoot.FindPanel(id);
            }
            return null;
        }

        /// <summary>Removes the panel and every tab's reference to it.</summary>
        public void RemovePanel(RibbonPanelSource panel)
        {
            if (panel == null)
                return;
            foreach (RibbonTabSource tab in RibbonTabSources)
            {
                RibbonPanelSourceReference reference;
                while ((reference = tab.Find(panel.ElementID)) != null)
                    tab.Items.Remove(reference);
            }
            RibbonPanelSources.Remove(panel);
        }
    }
}
