/*
 * Shows tablet menus as a grid in the tree: a root node lists each TabletMenu, each menu node has
 * one node per row, and each row node has one node per column cell. Rows and cells come from the
 * menu's Rows and Columns, and entry i of the flat TabletMenuItems list sits at row i / Columns,
 * column i % Columns. Cells beyond the stored list are shown with placeholder items and are stored
 * only when a macro is assigned to them. Macros are assigned by dropping a command on a row, and
 * refreshing a row's or a menu's label rebuilds all of that menu's rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletMenuColumnTVItem : CUIItemTVItem
    {
        #region Properties
        /// <summary>
        /// Column number, counted from 1, used only in the header.
        /// </summary>
        private int mIndex;

        public TabletMenuItem Tag
        {
            get { return base.Tag as TabletMenuItem; }
            set { base.Tag = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The header is filled here, so a cell shows its macro as soon as it is built.
        /// </summary>
        public TabletMenuColumnTVItem(TabletMenuItem tabletItem, int idx, CustomizationSection custSection)
            : base(custSection, tabletItem, TreeViewItemType.TabletMenuColumn, TreeViewItemIconType.Command, default(string), false)
        {
            mIndex = idx;
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            // Example: column 2 with macro Line gives Column 2: Line, and an empty cell gives
            // Column 2: with nothing after it.
            string labelFormat = "Column {0}: {1}";
            MenuMacro macro = null;
            // Blank cells skip the macro lookup and show an empty name.
            if (!Tag.BlankLine)
                macro = CUIFile.getMenuMacro(Tag.MacroID);

            if (macro != null && macro.macro != null)
                Header = String.Format(labelFormat, mIndex, macro.macro.Name);
            else
                Header = String.Format(labelFormat, mIndex, "");
        }
        #endregion

        #region implementation
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        protected override bool OnRemoveElement()
        {
            // Returns true at once and leaves the menu's TabletMenuItems as they are.
            return true;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// The table is empty, so no tree node may be dropped on a cell node.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[0];

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletMenuRowTVItem : CUIContainerTVItem
    {
        #region Properties
        /// <summary>
        /// Zero-based row number; it sets the row letters and the offset Row * Columns into the
        /// flat cell list.
        /// </summary>
        private int Row {
            get; set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Tag holds the whole TabletMenu rather than a row object; rows exist only as tree nodes.
        /// </summary>
        public TabletMenuRowTVItem(int row, CustomizationSection custSection, TabletMenu tabletMenu)
            : base(custSection, tabletMenu, TreeViewItemType.TabletMenuRow, TreeViewItemIconType.TabletMenus, default(string), false)
        {
            Row = row;
            InternalUpdateLabel();
        }

        internal void InternalUpdateLabel()
        {
            string labelFormat = LocalResources.GetString("ID_MENU0047");
            string rowLabel = "";
            TabletMenu tabletMenu = Tag as TabletMenu;

            // Counts the base-26 digits of the last row index: 30 rows give 29, which needs two
            // digits, while 26 rows or fewer need one.
            int digits = 0;
            int value = tabletMenu.Rows - 1;
            do
            {
                digits++;
                value /= 26;
            } while (value > 0);

            // Writes Row in base 26 with A as zero, most significant letter first: row 26 becomes
            // BA and row 27 becomes BB.
            value = Row;
            do
            {
                rowLabel = ((char)('A' + value % 26)).ToString() + rowLabel;
                value /= 26;
            } while (value > 0);

            // Left-pads with A so every row label of the menu has the same width: with 30 rows,
            // row 0 becomes AA.
            while (rowLabel.Length < digits)
                rowLabel = "A" + rowLabel;

            // The ID_MENU0047 text must contain a {0} slot for the letters.
            Header = String.Format(labelFormat, rowLabel);
        }

        /// <summary>
        /// A row has no label of its own to refresh, so it asks the menu node, which rebuilds all
        /// of its rows.
        /// </summary>
        internal override void UpdateLabel()
        {
            (Parent as TabletMenuTVItem)?.UpdateLabel();
        }

        /// <summary>
        /// Reads the menu through the parent menu node, so the row must already be in that node's
        /// Items when this runs, as TabletMenuTVItem.initChildItems ensures.
        /// </summary>
        internal override void initChildItems()
        {
            TabletMenu tabletMenu = (Parent as TabletMenuTVItem).Tag;
            int columns = tabletMenu.Columns;
            for (int col = 0; col < columns; col++)
            {
                // Example: with 4 columns, row 2 column 1 reads index 9.
                int itemIndex = Row * columns + col;
                // Cells past the end of the stored list get a new TabletMenuItem that is not added
                // to the collection; storeCell adds it when a macro is assigned to it.
                TabletMenuItem tabletItem = itemIndex >= tabletMenu.TabletMenuItems.Count ? new TabletMenuItem(tabletMenu) : tabletMenu.TabletMenuItems[itemIndex];
                // Column numbers are shown counting from 1.
                TabletMenuColumnTVItem columnItem = new TabletMenuColumnTVItem(tabletItem, col + 1, CUIFile);
                Items.Add(columnItem);
            }
        }
        #endregion

        #region implementation
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Toolbar controls cannot be placed in a tablet cell.
            if (commandListItem.Source == CommandList.ToolBarControl)
                return null;

            // The command's macro is cloned into CUIFile before a cell is chosen; the cell stores
            // only its ElementID, and a failed clone ends the drop.
            MenuMacro macro = CUITVItem.cloneMenuMacro(CUIFile, commandListItem.MenuMacro);
            if (macro == null)
                return null;

            // A drop on the middle of a cell fills that cell and replaces any macro it had; any
            // other drop goes to the first blank cell of this row.
            if (overMode == MultiSelectTreeView.TVItemOverMode.Middle && mouseOverTVItem is TabletMenuColumnTVItem)
            {
                TabletMenuItem tabletItem = mouseOverTVItem.Tag as TabletMenuItem;
                if (tabletItem != null)
                {
                    // storeCell runs first, so a placeholder cell joins the stored list before it
                    // receives the macro.
                    storeCell(tabletItem);
                    tabletItem.MacroID = macro.ElementID;
                    mouseOverTVItem.UpdateLabel();
                    return mouseOverTVItem;
                }
            }
            else
            {
                TabletMenuItem blankItem = null;
                // Searches only this row's cells, in column order from left to right.
                foreach (CUITVItem item in Items)
                {
                    TabletMenuItem tabletItem = item?.Tag as TabletMenuItem;
                    if (tabletItem != null && tabletItem.BlankLine)
                    {
                        blankItem = tabletItem;
                        break;
                    }
                }

                if (blankItem != null)
                {
                    storeCell(blankItem);
                    blankItem.MacroID = macro.ElementID;
                    // The cell node is found again by its Tag so that its label can be refreshed
                    // and the node returned.
                    CUITVItem blankTVItem = TreeView.FindTreeViewItemByTag(blankItem, Items);
                    blankTVItem.UpdateLabel();
                    return blankTVItem;
                }

                // Every cell in this row already has a macro, so after the alert the drop ends
                // with null.
                MainWindow.ShowAlert("All of the tree items in this menu have been assigned.");
            }

            // Also reached by a middle drop on a cell whose Tag is not a TabletMenuItem.
            return null;
        }

        /// <summary>
        /// Adds a cell shown past the end of the stored list to the tablet menu, after the shown
        /// cells before it, which keeps the row-by-row order.
        /// </summary>
        private void storeCell(TabletMenuItem cell)
        {
            // Walks every row of the parent menu node in order and adds each shown cell that is
            // not yet stored, until the given cell is in the list; if it is already stored,
            // nothing is added. Example: with 2 rows of 2 columns, 1 stored cell and a drop on row
            // 1 column 1, the cells at positions 1, 2 and 3 are added, so each stored index still
            // equals Row * Columns + column.
            TabletMenuItemCollection cells = (Tag as TabletMenu).TabletMenuItems;
            foreach (CUITVItem rowItem in Parent.Items)
                foreach (CUITVItem columnItem in rowItem.Items)
                    if (!cells.Contains(cell) && !cells.Contains(columnItem.Tag))
                        cells.Add(columnItem.Tag);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        protected override bool OnRemoveElement()
        {
            return true;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// The table is empty, so no tree node may be dropped onto a row node.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[0];

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletMenusTVItem : CUIContainerTVItem
    {
        #region Properties
        /// <summary>
        /// Null when Tag is not a TabletMenuCollection.
        /// </summary>
        public TabletMenuCollection TabletMenus
        {
            get { return Tag as TabletMenuCollection; }
        }
        #endregion

        #region Methods

        public TabletMenusTVItem(TabletMenuCollection root, CustomizationSection custSection)
            : base(custSection, root, TreeViewItemType.TabletMenus, TreeViewItemIconType.TabletMenus, "TV_TabletMenus", true)
        {
        }

        /// <summary>
        /// Menus are numbered from 1 in collection order. Each menu node is added before its rows
        /// are built, because the rows read the menu through their parent.
        /// </summary>
        internal override void initChildItems()
        {
            int index = 1;
            foreach (TabletMenu tabletMenu in TabletMenus)
            {
                TabletMenuTVItem tabletMenuItem = new TabletMenuTVItem(tabletMenu, index++, CUIFile);
                Items.Add(tabletMenuItem);
                tabletMenuItem.initChildItems();
            }
        }
        #endregion

        #region implementation
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Only whole tablet menus are cloned here. The copy is placed relative to a hovered
            // menu node; over anything else insPoint stays null for TabletMenus.Clone.
            if (sourceItem is TabletMenuTVItem && TabletMenus != null)
            {
                TabletMenu sourceMenu = sourceItem.Tag as TabletMenu;
                TabletMenu insPoint = null;
                if (mouseOverTVItem is TabletMenuTVItem)
                    insPoint = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as TabletMenu;

                TabletMenus.Clone(sourceMenu, insPoint);
            }

            // Null is returned whether or not a clone was made.
            return null;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            // Menu nodes carry their number in the header from construction, so after the
            // collection is reordered the children are rebuilt to renumber them.
            ItemCollection items = reOrderingItems(TabletMenus, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            return items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Only tablet menus may be dropped here, and only as children.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(TabletMenuTVItem), AllowedDropLocation.Child),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletMenuTVItem : CUIContainerTVItem 
    {
        #region Properties
        public TabletMenu Tag
        {
            get { return base.Tag as TabletMenu; }
            set { base.Tag = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The header is set once from the position given by TabletMenusTVItem; UpdateLabel does
        /// not refresh it.
        /// </summary>
        public TabletMenuTVItem(TabletMenu tabletMenu, int index, CustomizationSection custSection)
            : base(custSection, tabletMenu, TreeViewItemType.TabletMenu, TreeViewItemIconType.TabletMenus, default(string), false)
        {
            string labelFormat = "Tablet Menu {0}";
            Header = String.Format(labelFormat, index);
        }

        internal override void UpdateLabel()
        {
            // Refreshing rebuilds every row and cell from the menu's current Rows, Columns and
            // TabletMenuItems.
            reInitChildItems();
        }

        internal override void initChildItems()
        {
            TabletMenu tabMenu = Tag;
            int columns = tabMenu.Columns;
            int rows = tabMenu.Rows;
            // currRow advances together with i, so the rows are numbered 0 to Rows - 1.
            int currRow = 0;
            for (int i = 0; i < rows; i++)
            {
                TabletMenuRowTVItem tabletRowItem = new TabletMenuRowTVItem(currRow++, CUIFile, tabMenu);
                // The row is added before its initChildItems runs, because the row reads the menu
                // through its Parent.
                Items.Add(tabletRowItem);
                tabletRowItem.initChildItems();
            }
        }
        #endregion

        #region implementation

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        protected override bool OnRemoveElement()
        {
            // Parent.Tag should be the root's TabletMenuCollection; the menu is removed only if
            // that collection holds it.
            TabletMenuCollection tabletMenus = Parent.Tag as TabletMenuCollection;
            if (tabletMenus.Contains(Tag))
            {
                tabletMenus.Remove(Tag);
                return true;
            }

            return false;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Menus may only be dropped beside other menus.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(TabletMenuTVItem), AllowedDropLocation.Brother),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}
