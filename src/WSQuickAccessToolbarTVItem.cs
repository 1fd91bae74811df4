/*
 * Tree node for a workspace's quick access toolbar entry, which stores only a toolbar id and a
 * menu group. The actual QuickAccessToolbar is resolved through the section on each call to
 * GetQATToolbar. Its children are that toolbar's ribbon items, rebuilt by populateToolbarItems
 * whenever the toolbar raises Modified, with existing child nodes reused where tags match. Dropped
 * commands become RibbonCommandButtons inserted into RibbonItems. A dropped QAT toolbar becomes a
 * new workspace entry, and reordering edits RibbonItems directly. Which node types may be dropped
 * depends on whether the host is the customize tree or the workspace explorer.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <QuickAccessToolbar> under <Workspace> to be shown in the tree view
    /// </summary> 
    ///
    /// 
    internal class WSQuickAccessToolbarTVItem : CUIContainerTVItem
    {
        internal WorkspaceQuickAccessToolbar WorkspaceQuickAccessToolbar
        {
            get { return Tag as WorkspaceQuickAccessToolbar; }
        }

        #region create and init functions

        public WSQuickAccessToolbarTVItem(WorkspaceQuickAccessToolbar wsQuickAccessToolbar, CustomizationSection custSection)
            :base(custSection, wsQuickAccessToolbar, TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbars, "ID_INFO4001", true)
        {         
            // check if the tool bar has been modified outside
            QuickAccessToolbar qatToolbar = GetQATToolbar();
            if (qatToolbar != null)
            {
                ((VersionableElement)qatToolbar).Modified += new System.EventHandler(ToolbarModified);
            }
        }

        private void ToolbarModified(object sender, System.EventArgs e)
        {
            // Resolves the toolbar again and repopulates with reuse on, so existing child nodes
            // keep their identity.
            populateToolbarItems(GetQATToolbar(), CUIFile, this, true);
        }

        /// <summary>
        /// populate the tree view item based on the QAT toolbars defined
        /// </summary> 
        internal static void populateToolbarItems(QuickAccessToolbar qAToolbar, CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if (qAToolbar == null)
            {
                return;
            }

            // to reuse the existings item 
            Hashtable cachedItems = null;
            // Existing children are indexed by Tag, and when two children share a tag only the
            // first is kept. All children are then cleared before the rebuild adds them back.
            if (reuseItem)
            {
                cachedItems = new Hashtable();
                foreach (CUITVItem item in parent.Items)
                {
                    if (cachedItems.ContainsKey(item.Tag) == false)
                    {
                        cachedItems.Add(item.Tag, item);
                    }
                }
                
                parent.Items.Clear();
            }
            
            // QAT need no sorting
            foreach (System.Object item in qAToolbar.RibbonItems)
            {
                RibbonItem ribbonItem = item as RibbonItem;
                // get a new one if don't reuse the existing item last time
                CUITVItem tviProcessed = null;
                // A cached node is used even for an item that is not a RibbonItem. Without a
                // cached node, such an item is skipped.
                if (reuseItem && cachedItems != null && cachedItems.Contains(item))
                {
                    // reuse the existing item
                    tviProcessed = cachedItems[item] as CUITVItem;
                }

                if (tviProcessed == null)
                {
                    if (ribbonItem == null)
                    {
                        continue;
                    }
                    else
                    {
                        // Separators get their own node type; every other ribbon item goes through
                        // RibbonItemContainerTVItem.Create, and a null result from it adds
                        // nothing.
                        tviProcessed = ribbonItem is RibbonSeparator ? 
                            new RibbonItemSeparatorTVItem(ribbonItem as RibbonSeparator, custSection) :
                            RibbonItemContainerTVItem.Create(custSection, ribbonItem);
                    }
                }

                if (tviProcessed != null)
                {
                    parent.Items.Add(tviProcessed);
                }
            }
        }
        #endregion

        #region override functions

        internal override DropPermissionInfo[] GetDropPermissionInfos()
        {
            // only accept drop Ribbon-only under CUI Explorer, but accept Toolbars under Workspace Explorer
            if (TreeView?.Parent != null)
            {
                if (TreeView.Parent is CustomizeTreeViewControl)
                {
                    return DropPermissionInfos;
                }
                else if (TreeView.Parent is WorkspaceTreeViewControl)
                {
                    return new DropPermissionInfo[] { new DropPermissionInfo(typeof(QATToolbarTVItem), AllowedDropLocation.Child) };
                }
            }

            return null;
        }

        #endregion

        #region helper

        /// <summary>
        /// Gets QATToolbar based on toolbarId
        /// </summary>
        public QuickAccessToolbar GetQATToolbar()
        {            
            // Returns null when no workspace entry is tagged. Otherwise the toolbar is looked up
            // by ToolbarId in this node's own section.
            if ((WorkspaceQuickAccessToolbar) == null)
            {
                return null;
            }
          
            return CUIFile.getQuickAccessToolbar(WorkspaceQuickAccessToolbar.ToolbarId);
        }
        #endregion

        #region load sub info

        internal override void initChildItems()
        {
            if (WorkspaceQuickAccessToolbar != null)
            {
                // The existence check uses the section of the entry's menu group, which can differ
                // from the section that GetQATToolbar searches.
                CustomizationSection mgs = getCustSectionByGroupName(WorkspaceQuickAccessToolbar.MenuGroup);

                if (mgs != null && mgs.getQuickAccessToolbar(WorkspaceQuickAccessToolbar.ToolbarId) != null)
                {
                    // A single reference node is added, and this node expanded, only when that
                    // group's section holds the toolbar id.
                    WSQuickAccessToolbarReferenceTVItem qatReferenceTvi = 
                        new WSQuickAccessToolbarReferenceTVItem(WorkspaceQuickAccessToolbar, CUIFile);
                    this.Items.Add(qatReferenceTvi);

                    IsExpanded = true;
                }
            }
        }

        #endregion

        #region handle DragDrop events

        /// <summary>
        /// called when a drag is occuring in our treeview and we are the target
        /// </summary>
        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            // only command is acceptable
            if (commandList == null || commandList.Count <= 0)
            {
                return;
            }

            // A null or empty list leaves effect unchanged. A single element that is not a menu
            // macro, anywhere in the list, sets it to None.
            foreach (CommandListItem element in commandList)
            {
                if (!element.IsMenuMacro)
                {
                    effect = DragDropEffects.None;
                    return;
                }
            }
        }
  
        /// <summary>
        /// called when a drop is occuring in our treeview and we are the target
        /// </summary>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // For a drop onto the middle of this node, the last child is passed as the reference
            // node. Otherwise null is passed, and commandListDrop falls back to the first child's
            // tag when no insertion tag results.
            return commandListDrop(CUIFile, GetQATToolbar(), this, commandListItem,
                (overMode == MultiSelectTreeView.TVItemOverMode.Middle ? getLastItem(this) : null), overMode, macroCloneAction);
            
        }

        /// <summary>
        /// called when a drop is occuring in our treeview and we are the target
        /// </summary>
        internal CUITVItem commandListDrop(CustomizationSection custSection, QuickAccessToolbar quickAccessToolbar, CUITVItem parentItem, CommandListItem commandListItem,
            CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // if droped on the middle of the item, moves into the item
            object dest = getInsertionItemTag(mouseOverTVItem, (overMode != MultiSelectTreeView.TVItemOverMode.Middle));
            if (dest == null && mouseOverTVItem == null)
            {
                dest = getFirstItemTag(parentItem);
            }

            MultiSelectTreeView tv = parentItem.TreeView;
            // The macro is cloned into custSection first. When cloning yields null, nothing is
            // inserted and null is returned.
            MenuMacro nMenuMacro = cloneMenuMacro(custSection, commandListItem.MenuMacro);
            if (nMenuMacro == null)
                return null;

            // IndexOf gives -1 when dest is null or is not one of this toolbar's items, and that
            // leads to appending below.
            int destIdx = quickAccessToolbar.RibbonItems.IndexOf(dest as RibbonItem);
            RibbonCommandButton button = new RibbonCommandButton(quickAccessToolbar);
            button.ElementID = nMenuMacro.ElementID;
            button.Text = nMenuMacro.macro.Name;

            button.CopyFrom(nMenuMacro.macro);

            // Example: with 3 items and dest at index 1, the button is inserted at index 1, just
            // before dest. With destIdx -1 it is added as the fourth item.
            if (destIdx > -1 && destIdx < quickAccessToolbar.RibbonItems.Count)
            {
                quickAccessToolbar.RibbonItems.Insert(destIdx, button);
            }
            else
            {
                quickAccessToolbar.RibbonItems.Add(button);
            }

            button.Parent = quickAccessToolbar;

            // The toolbar is marked modified and the children rebuilt before the search. The
            // returned node therefore comes from the rebuilt list, found by the new button as its
            // tag.
            quickAccessToolbar.SetIsModified();
            quickAccessToolbar.FireModifiedEvent();
            reInitChildItems();

            return tv.FindTreeViewItemByTag(button, parentItem.Items);
        }
        #endregion

        #region handle drag and drop

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // A dragged QAT toolbar becomes a new workspace QAT entry on the parent node's
            // workspace. Null is returned if the dragged node's tag is not a QuickAccessToolbar.
            if(sourceItem is QATToolbarTVItem)
            {
                // create workspacelevel for toolbars from the source user control
                // use the Ribbon level to create the WS toolbar
                // keeps the same structure of the source tree
                Workspace wks = Parent.Tag as Workspace;
                QuickAccessToolbar tbs = sourceItem.Tag as QuickAccessToolbar;

                if (tbs != null)
                {
                    return CUIFile.CreateWSQuickAccessToolbar(wks, tbs, sourceItem.CUIFile);
                }
                return null;
            }

            // Any other source is cloned into the resolved toolbar by the shared
            // QATToolbarTVItem.toolbarClone routine.
            return QATToolbarTVItem.toolbarClone(CUIFile, GetQATToolbar(), sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);

        }
        
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Reordering acts on the resolved toolbar's RibbonItems, not on the workspace entry
            // held in Tag.
            var custCollection = GetQATToolbar().RibbonItems;

            return reOrderingItems(custCollection, draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        #region context menu

        /// <summary>
        /// Ribbon item node types accepted as children under the customize tree;
        /// GetDropPermissionInfos returns this list only there.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get;  private set; } = {
            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonControlTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem), AllowedDropLocation.Child),
        };

    #endregion
}
}
