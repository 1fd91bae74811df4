// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A half of a dashboard panel, or the content of a panel flyout: a toolbar whose items are
    /// laid out in rows, each row ended by a row break (a separator with IsRowBreak) except the
    /// last. Tool panels live in the menu group's ToolPanels, not among its toolbars.
    /// </summary>
    [Serializable]
    public class ToolPanel : Toolbar
    {
        public ToolPanel(MenuGroup menuGroup) : this(menuGroup, false)
        {
        }

        /// <summary>
        /// Makes an empty tool panel with a free name and alias ("ToolPanel1"...) and adds it to
        /// the group's tool panels; a flyout's tool panel is hidden.
        /// </summary>
        public ToolPanel(MenuGroup menuGroup, bool isFlyout) : base((CustomizationElement)menuGroup)
        {
            ToolPanelCollection toolPanels = menuGroup.ToolPanels;
            base.Name = MenuContainers.FreeName("ToolPanel", toolPanels.IsNameFree);
            Aliases.Add(MenuContainers.FreeAlias(toolPanels, Name));
            if (isFlyout)
                ToolbarVisible = ToolbarVisible.Hidden;
            toolPanels.Add(this);
        }

        /// <summary>The number of rows: one more than the row breaks.</summary>
        public int Rows
        {
            get
            {
                int rows = 1;
                foreach (ToolbarItemBase item in ToolbarItems)
                {
                    if ((item as ToolbarButton)?.IsRowBreak == true)
                        rows++;
                }
                return rows;
            }
        }

        /// <summary>
        /// The index of the row break that ends the row (rows count from 1): -1 for row 0, the
        /// item count for the last row, which has none, or for a row past the end.
        /// </summary>
        public int indexOfRowBreak(int row)
        {
            if (row <= 0)
                return -1;
            int breaks = 0;
            for (int i = 0; i < ToolbarItems.Count; i++)
            {
                if ((ToolbarItems[i] as ToolbarButton)?.IsRowBreak == true && ++breaks == row)
                    return i;
            }
            return ToolbarItems.Count;
        }

        /// <summary>The index of the first item of the row (rows count from 1).</summary>
        public int indexOfRowStart(int row)
        {
            return row <= 1 ? 0 : Math.Min(indexOfRowBreak(row - 1) + 1, ToolbarItems.Count);
        }
    }
}
