// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A dashboard panel: an upper tool panel and an optional lower one, each reached through a
    /// ToolPanelRef of the panel.
    /// </summary>
    [Serializable]
    public class Panel : CustomizationElement, IAliasContainer
    {
        private ToolPanelRef mUpperPanel;
        private ToolPanelRef mLowerPanel;
        private AliasCollection mAliases;

        /// <summary>Makes an empty panel with a free name and alias ("Panel1"...) and adds it to the set.</summary>
        public Panel(PanelSet panelSet) : base(panelSet)
        {
            PanelCollection panels = panelSet.Panels;
            base.Name = MenuContainers.FreeName("Panel", panels.IsNameFree);
            Aliases.Add(MenuContainers.FreeAlias(panels, Name));
            panels.Add(this);
        }

        public new PanelSet Parent
        {
            get { return base.Parent as PanelSet; }
        }

        public StringCollection Aliases
        {
            get { return mAliases ?? (mAliases = new AliasCollection()); }
            set
            {
                mAliases = MenuContainers.CopyAliases(value);
                SetIsModified();
            }
        }

        /// <summary>The reference to the upper tool panel; null for none.</summary>
        public ToolPanelRef UpperPanel
        {
            get { return mUpperPanel; }
        }

        /// <summary>The reference to the lower tool panel; set null to drop the lower half.</summary>
        public ToolPanelRef LowerPanel
        {
            get { return mLowerPanel; }
            set
            {
                mLowerPanel = value;
                SetIsModified();
                FireModifiedEvent();
            }
        }

        public ToolPanel UpperToolPanel
        {
            get { return mUpperPanel?.ToolPanel; }
        }

        public ToolPanel LowerToolPanel
        {
            get { return mLowerPanel?.ToolPanel; }
        }

        /// <summary>Makes the reference the panel's upper or lower one, as its position says.</summary>
        internal void SetToolPanelRef(ToolPanelRef toolPanelRef)
        {
            if (toolPanelRef.Position == PanelPosition.LowerLeft)
                mLowerPanel = toolPanelRef;
            else
                mUpperPanel = toolPanelRef;
            SetIsModified();
            FireModifiedEvent();
        }

        void IAliasContainer.RenameAlias(string oldAlias, string newAlias)
        {
            MenuContainers.RenameAlias(Aliases, oldAlias, newAlias);
        }
    }
}
