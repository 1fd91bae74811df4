/*
 * Shows a toolbar in the customization tree and holds static helpers shared with flyout and entry
 * items. These helpers rebuild child items from a toolbar's item list, detect flyouts that lead
 * back to a toolbar already above them, insert dropped commands, and clone items into a toolbar.
 * While LazyLoad is set and the toolbar has items, initChildItems creates only a placeholder. A
 * Modified event loads the deferred children and then rebuilds them while reusing existing tree
 * items. In workspace customization mode the children are parked in mHiddenButtons and the check
 * box shows whether the workspace displays this toolbar; leaving the mode puts the children back.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeViewItem for Toolbar instance
    /// </summary>
    class ToolbarTVItem : AbstractToolbarTVItem
    {
        internal Toolbar Toolbar
        {
            get
            {
                return Tag as Toolbar;
            }
        }

        #region Hidden buttons in WS customization mode
        //members related to Hidden buttons in WS customization mode
        //hide buttons not in customized WS in order to show buttons in selected WS only
        private ArrayList mHiddenButtons = new ArrayList();
        #endregion

        /// <summary>
        /// The toolbar must be non-null, since its Name is read for the label and its Modified
        /// event is subscribed here.
        /// </summary>
        public ToolbarTVItem(Toolbar toolbar, CustomizationSection custSection) :
            base(custSection, toolbar, TreeViewItemType.ToolBar, TreeViewItemIconType.ToolBarOrFlyout, toolbar.Name, false)
        {
            // Children are created only on demand; see initChildItems.
            LazyLoad = true;

            // add toolbar edit event handle
            this.Toolbar.Modified += new EventHandler(ToolbarModified);
        }

        #region Toolbar Modified Event Handler
        /// <summary>
        /// When toolbar is changed
        /// </summary>
        /// <param name="sender">ToolbarButton</param>
        /// <param name="e"></param>
        private void ToolbarModified(object sender, EventArgs e)
        {
            // If children are still deferred, they are loaded before the rebuild with reuse.
            if (LazyLoad)
                loadSubTVItems();
            reInitToolbarItems(this.Toolbar, CUIFile, this, true);
        }
        #endregion

        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(this.Toolbar?.Name);
        }

        internal override void initChildItems()
        {
            // When LazyLoad is set and the toolbar has at least one item, only a placeholder is
            // made. A null toolbar or an empty list makes the condition false, and
            // reInitToolbarItems then returns at once for a null toolbar.
            if (LazyLoad && this.Toolbar?.ToolbarItems?.Count > 0)
                createPlaceholderItem();
            else
                reInitToolbarItems(this.Toolbar, CUIFile, this, false);
        }


        #region Helper utilitites
        /// <summary>
        /// Rebuilds parent's children to match the toolbar's item list in order. With reuseItem,
        /// the current children are indexed by Tag and then cleared. Entries still in the toolbar
        /// get their old tree item back, with its own children and state, while tree items for
        /// entries no longer in the toolbar are dropped.
        /// </summary>
        static internal void reInitToolbarItems(Toolbar toolbar,
                        CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if (toolbar == null) return;

            Hashtable childTable = null;
            if (reuseItem)
            {
                childTable = new Hashtable();
                foreach (CUITVItem i in parent.Items)
                {
                    // Items without a Tag are skipped. For duplicate tags only the first item is
                    // kept, because Hashtable.Add throws on a repeated key.
                    if (i?.Tag != null && !childTable.ContainsKey(i.Tag))
                        childTable.Add(i.Tag, i);
                }
                parent.Items.Clear();
            }

            foreach (object obj in toolbar.ToolbarItems)
            {
                ToolbarButton toolbarButton = obj as ToolbarButton;
                ToolbarControl toolbarControl = obj as ToolbarControl;
                ToolbarFlyout toolbarFlyout = obj as ToolbarFlyout;

                CUITVItem item = null;
                if (reuseItem && childTable != null && childTable.Contains(obj))
                    item = childTable[obj] as CUITVItem;

                // New items are chosen by element type: separator or normal button, control, or
                // flyout. An element of any other type gets no tree item.
                if (item == null)
                {
                    if (toolbarButton != null)
                        item = toolbarButton.IsSeparator ? new ToolbarItemSeparatorTVItem(toolbarButton, custSection) : new ToolbarItemTVItem(toolbarButton, custSection);
                    else if (toolbarControl != null)
                        item = new ToolbarControlTVItem(toolbarControl, custSection);
                    else if (toolbarFlyout != null)
                    {
                        // A new flyout item is put into the tree before its children are built.
                        // Nested flyouts then run their circular check upward through this item's
                        // Parent chain, which needs this item to be attached already.
                        item = new ToolbarFlyoutTVItem(toolbarFlyout, custSection);
                        // The flag is cleared before every check, so it reflects only this
                        // position in the tree.
                        toolbarFlyout.IsCircular = false; //ToolbarFlyout used circularly in different Toolbars, consider not the same object
                        parent.Items.Add(item);
                        // Children are built only when no ancestor shows the same toolbar;
                        // otherwise the flyout stays empty and is marked IsCircular, which ends
                        // the recursion. Example: toolbar A holds a flyout to B, and B holds a
                        // flyout to A. Under A, the nested flyout to A finds ancestor A and is
                        // left empty.
                        if (!IsCircularReference(item as ToolbarFlyoutTVItem, parent))
                            item.initChildItems();
                        else
                            toolbarFlyout.IsCircular = true;
                        // must not add again at the end of block
                        item = null;
                    }
                }

                // New flyouts were added above and item was reset to null. Only reused items,
                // including reused flyouts, and new buttons or controls are added here.
                if (item != null)
                    parent.Items.Add(item);
            }
        }

        /// <summary>
        /// Check if same toolbar exist as ancestor in entire ToolbarFlyout sub-tree
        /// </summary>
        /// <param name="tbItemTVItem"></param>
        /// <returns></returns>
        static internal bool IsCircularReference(ToolbarFlyoutTVItem flyTVItem, CUITVItem tbItemTVItem)
        {
            // Reaching the top of the tree without a match means there is no cycle.
            if (tbItemTVItem == null)
                return false;

            ToolbarTVItem tbTVItem = tbItemTVItem as ToolbarTVItem; //will be null unless it's Toolbar object enclosing 
                                                                    //when we perform this circular check for 2nd, 3rd ancestor, we could have ToolbarFlyoutTVItem enclosing the Toolbar object
            ToolbarFlyoutTVItem flyoutTVItem = tbItemTVItem as ToolbarFlyoutTVItem;
            // Climbs through toolbar and flyout ancestors, comparing each one's toolbar with the
            // flyout's toolbar using ==. The climb stops with false at the first ancestor that is
            // neither kind, such as the Toolbars container.
            if (tbTVItem != null)
            {
                if (tbTVItem.Toolbar == flyTVItem.Toolbar)
                    return true;
                else return IsCircularReference(flyTVItem, tbTVItem.Parent);
            }
            else
            {
                if (flyoutTVItem != null)
                {
                    if (flyoutTVItem.Toolbar == flyTVItem.Toolbar)
                        return true;
                    else return IsCircularReference(flyTVItem, flyoutTVItem.Parent);
                }
                else
                    return false;
            }
        }
        #endregion

        #region handle command drag/drop/cloning
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A Middle drop on the toolbar appends the command, treated as a Bottom drop on the
            // last child. For other modes no target item is passed, so commandListDrop can fall
            // back to the first child's tag.
            return commandListDrop(CUIFile, this.Toolbar, this, commandListItem, 
                overMode == MultiSelectTreeView.TVItemOverMode.Middle ? CUITVItem.getLastItem(this) : null,
                overMode == MultiSelectTreeView.TVItemOverMode.Middle ? MultiSelectTreeView.TVItemOverMode.Bottom : overMode, macroCloneAction);
        }
        /// <summary>
        ///  return Toolbar/Menu item inserted to parent
        /// </summary>
        /// <param name="custSection"></param>
        /// <param name="toolbar"></param>
        /// <param name="parentItem"></param>
        /// <param name="commandListItem"></param>
        /// <param name="mouseOverTVItem"></param>
        /// <param name="overMode"></param>
        /// <param name="macroCloneAction"></param>
        /// <returns></returns>
        internal static CUITVItem commandListDrop(CustomizationSection custSection, Toolbar toolbar, CUITVItem parentItem, 
            CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, 
            MacroCloneAction macroCloneAction)
        {
            // The second argument is true for every mode except Middle.
            object customizationElement = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle);
            // With no target item and no insertion tag, the first child's tag is used as the
            // insertion point.
            if (customizationElement == null && mouseOverTVItem == null)
                customizationElement = CUITVItem.getFirstItemTag(parentItem);

            var tv = parentItem.TreeView;

            // Dashboard and ribbon controls cannot go into a toolbar; a null result means nothing
            // was inserted.
            if (commandListItem.IsDashboardControl || commandListItem.IsRibbonControl)
                return null;
            else if (commandListItem.IsToolbarControl)
            {
                ControlType ctlType;
                try
                {
                    // The command's Uid must name a ControlType member. An unknown or null Uid
                    // makes Enum.Parse throw an ArgumentException or its subclass
                    // ArgumentNullException, and the result becomes null.
                    ctlType = (ControlType)Enum.Parse(typeof(ControlType), commandListItem.Uid);
                }
                catch (ArgumentException)
                {
                    return null;
                }
                // IndexOf receives null when the insertion element is not a ToolbarItemBase; the
                // index it returns is passed on as is.
                int newIndex = toolbar.ToolbarItems.IndexOf(customizationElement as ToolbarItemBase);
                ToolbarControl toolbarCtl = new ToolbarControl(ctlType, toolbar, newIndex);
                // The tree item is looked up by Tag among parentItem's children after construction
                // rather than created here; the result is null if none is found.
                return tv.FindTreeViewItemByTag(toolbarCtl, parentItem.Items); // find cloned object in the tree
            }
            else
            {
                // The command's macro is first cloned into this section, and a null clone aborts
                // the drop. The new button refers to the clone by ElementID.
                MenuMacro menuMacro = cloneMenuMacro(custSection, commandListItem.MenuMacro);
                if (menuMacro == null)
                {
                    return null;
                }

                int newIndex = toolbar.ToolbarItems.IndexOf(customizationElement as ToolbarItemBase);
                ToolbarButton tbButton = new ToolbarButton(menuMacro.ElementID, null, toolbar, newIndex);
                return tv.FindTreeViewItemByTag(tbButton, parentItem.Items); // find cloned object in the tree
            }
        }

        /// <summary>
        /// clone sourceItem into current item
        /// return cloned object
        /// </summary>
        /// <param name="sourceItem"></param>
        /// <param name="mouseOverTVItem"></param>
        /// <param name="overMode"></param>
        /// <param name="mAction"></param>
        /// <param name="cAction"></param>
        /// <returns></returns>
        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return toolbarClone(CUIFile, Toolbar, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal static object toolbarClone(CustomizationSection custSection, Toolbar toolbar, CUITVItem sourceItem,
            CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Each source kind is handled differently. A flyout or entry is cloned into the list
            // after the insertion point. A toolbar becomes a new flyout referring to it. A menu is
            // first cloned into a new toolbar, which then gets a flyout here and a node of its
            // own. Separators are ToolbarItemTVItem subclasses, so they take the entry branch, and
            // any other source returns null.
            ToolbarFlyoutTVItem flyTVItem = sourceItem as ToolbarFlyoutTVItem;
            ToolbarItemTVItem itemTVItem = sourceItem as ToolbarItemTVItem;
            ToolbarTVItem tbTVItem = sourceItem as ToolbarTVItem;
            MenuTVItem menuTVItem = sourceItem as MenuTVItem;

            // Null when the target's tag is not a toolbar entry.
            ToolbarItemBase insertAfter = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as ToolbarItemBase;
            CustomizationSection sourceCUIFile = sourceItem.CUIFile;
            CustomizationElement target = null;

            if (flyTVItem != null)
            {
                ToolbarFlyout flyout = flyTVItem.Tag as ToolbarFlyout;
                target = toolbar.ToolbarItems.Clone(flyout, insertAfter);
            }
            else if (itemTVItem != null)
            {   // ToolbarButton and ToolbarControl
                target = toolbar.ToolbarItems.Clone(itemTVItem.Tag as ToolbarItemBase, insertAfter);
            }
            else if (tbTVItem != null)
            {   // Toolbar --> ToolbarFlyout
                int newIndex = toolbar.ToolbarItems.IndexOf(insertAfter);
                Toolbar newT4bar = tbTVItem.Tag as Toolbar;
                // The flyout refers to the dropped toolbar by its menu group and first alias; the
                // toolbar itself is not copied.
                target = new ToolbarFlyout(newT4bar.Name, newT4bar.Description, newT4bar.CustomizationSection.MenuGroupName,
                                newT4bar.Aliases[0], toolbar, newIndex);
            }
            else if (menuTVItem != null)
            {   // PopMenu --> Toolbar --. ToolbarFlyout
                int newIndex = toolbar.ToolbarItems.IndexOf(insertAfter);
                PopMenu newPopMenu = menuTVItem.Tag as PopMenu;
                if (newPopMenu != null)
                {
                    // The menu is cloned into the toolbar collection that owns this toolbar, with
                    // cAction passed through by ref; a null clone aborts with null.
                    Toolbar newTbar = (Toolbar)toolbar.Parent.Toolbars.Clone(newPopMenu, insertAfter, ref cAction);
                    if (newTbar == null) return null;
                    target = new ToolbarFlyout(newTbar.Name, newTbar.Description, newTbar.CustomizationSection.MenuGroupName,
                                       newTbar.Aliases[0], toolbar, newIndex);
                    ToolbarTVItem newTbTVItem = new ToolbarTVItem(newTbar, newTbar.CustomizationSection);
                    // The new toolbar also needs a node under the Toolbars container, found by its
                    // collection as Tag. If that node is not in the tree, no node is added.
                    CUITVItem tbsTVItem = sourceItem.TreeView.FindTreeViewItemByTag(((MenuGroup)newTbar.CustomizationSection.MenuGroup).Toolbars);
                    if (tbsTVItem != null)
                    {   //insert in 'Toolbars' tree at the end, not at clicked position
                        ItemCollection items = tbsTVItem.Items;
                        // The node is appended after the last existing node, with null as the
                        // position when the container is empty. Its children are then built, and
                        // it is left collapsed.
                        insertAfterTVItem(items, newTbTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
                        newTbTVItem.reInitChildItems();
                        newTbTVItem.IsExpanded = false;
                    }
                }
            }

            return target;
        }

        /// handle item's children change order when mouse drop
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // A target of the same item type is another toolbar, so the drop reorders toolbars and
            // the container handles it; otherwise this toolbar's entries are reordered.
            if (mouseOverTVItem.GetType() == GetType())
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter); //also pass mouseOverTVItem to parent

            Toolbar toolbar = Tag as Toolbar;
            return reOrderingItems(toolbar.ToolbarItems, draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        /// <summary>
        /// create TreeView context menu items
        /// </summary>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", new RoutedEventHandler(commandNewToolbarItemSeparator));
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0018", new RoutedEventHandler(commandCopyToRibbonPanels));
            addEditContextMenuItem(cm, "ID_MENU0017", new RoutedEventHandler(commandNewToolbar));
            addEditContextMenuItem(cm, "ID_MENU0019", new RoutedEventHandler(commandNewToolbarFlyout));
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove),
                false,
                    true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandNewToolbarItemSeparator(object sender, EventArgs e)
        {
            addToolbarItemSeparator(this, LastItem);
        }

        private void commandNewToolbarFlyout(object sender, EventArgs e)
        {
            addToolbarFlyout(this, LastItem);
        }

        /// <summary>
        /// Check if the name is unique in brother's scope, 
        /// for Toolbar is the unique check scope is different, you need to ensure the brother is a Toolbar collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected override bool brotherExist(string name)
        {
            ToolbarCollection tbs = Parent.Tag as ToolbarCollection;
            foreach (Toolbar i in tbs)
            {
                // Names are compared case-insensitively with the invariant culture, so "Draw" and
                // "DRAW" count as the same name.
                if (String.Compare(i.Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// set the name of the item's EvnoTec.ZaldeLix.Customization object
        /// </summary>
        protected override void setNewName(string name)
        {
            // A null toolbar leaves the name unchanged.
            if (this.Toolbar != null)
                this.Toolbar.Name = name;
        }

        /// <summary>
        /// remove the item's EvnoTec.ZaldeLix.Customization object from parent
        /// </summary>
        protected override bool OnRemoveElement()
        {
            ToolbarCollection parent = this.Parent.Tag as ToolbarCollection;
            Toolbar toolbar = this.Tag as Toolbar;
            if (parent != null && parent.Contains(toolbar))
            {
                // Workspaces are updated first, while the toolbar is still in its collection.
                removeFromWorkspaces(toolbar);
                parent.Remove(toolbar);
                return true;
            }
            else return false;
        }


        #region Hidden buttons in WS customization mode
        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            // Current children are parked and the item is emptied; ExitCustomizeWorkspaceMode puts
            // them back.
            mHiddenButtons.AddRange(Items);
            Items.Clear();
            CheckBoxChecked = false;
            // The check box is set when a workspace entry matches this toolbar by menu group name
            // and element ID and is set to Show; the first match ends the loop.
            foreach (WorkspaceToolbar wt in ws.WorkspaceToolbars)
            {
                if (wt.MenuGroup == CUIFile.MenuGroupName && wt.ToolbarId == this.Toolbar.ElementID
                    && wt.Display == ShowHideMode.Show)
                {
                    CheckBoxChecked = true;
                    break;
                }
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {
            // Parked children are re-added in their saved order, and the list is emptied for the
            // next use.
            foreach (CUITVItem item in mHiddenButtons)
            {
                this.Items.Add(item);
            }
            mHiddenButtons.Clear();
        }
        #endregion

    }
}
