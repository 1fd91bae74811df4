// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The dashboard panels of a panel set.</summary>
    [Serializable]
    public class PanelCollection : CustomizationCollection
    {
        public PanelCollection(PanelSet owner) : base(owner)
        {
        }

        /// <summary>The aliases of all panels.</summary>
        public StringCollection AllAliases
        {
            get { return MenuContainers.AllAliases(this); }
        }

        /// <summary>
        /// Inserts a copy of the panel in front of insertBefore (at the end with none), resolving
        /// name and alias clashes as the action says (see MenuContainers.Clone). The copy gets
        /// copies of the panel's tool panels in its own menu group.
        /// </summary>
        public CustomizationElement Clone(Panel source, Panel insertBefore, ref ContainerCloneAction action)
        {
            Panel copy = MenuContainers.Clone(this, source, insertBefore, ref action) as Panel;
            ToolPanelCollection toolPanels = (OwnerElement?.Parent as MenuGroup)?.ToolPanels;
            if (copy == null || toolPanels == null)
                return copy;
            foreach (ToolPanelRef toolPanelRef in new[] { copy.UpperPanel, copy.LowerPanel })
            {
                if (toolPanelRef?.ToolPanel != null)
                    toolPanelRef.ToolPanel = toolPanels.AddCopy(toolPanelRef.ToolPanel);
            }
            return copy;
        }
    }
}
