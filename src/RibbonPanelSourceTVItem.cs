/*
 * Tree node for a ribbon panel source, whose children are a dialog-box launcher node, one node per
 * row and slideout separator nodes. Children are built lazily: while LazyLoad is set only a
 * placeholder is made, and a later initChildItems call fills in numbered rows and makes sure the
 * model holds a panel break. Cloning and reordering change the model and the tree together, then
 * renumber the row headers and mark the panel modified. Renaming refreshes the labels of matching
 * panel-reference nodes under the ribbon tabs. Removal collects the tab and workspace tab nodes
 * that show the panel before deleting it, then rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;

using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// This class represents a tree node which holds a RibbonPanelSource element
    /// </summary>
    internal class RibbonPanelSourceTVItem : RibbonContainerTVItem
    {
        /// <summary>
        /// just a flag to know from which another method has an impact to the internal setTitle.
        /// default was false. 
        /// </summary>
        internal bool mSetTitleToo = false;

        //-----------------------------------------------------------------------------------

        internal RibbonPanelSource PanelSource
        {
            get
            {
                return this.Tag as RibbonPanelSource;
            }
        }

        //-----------------------------------------------------------------------------------

        public RibbonPanelSourceTVItem(RibbonPanelSource ribbonPanelSource, CustomizationSection custSection)
            : base(custSection, ribbonPanelSource, TreeViewItemType.RibbonPanelSource, TreeViewItemIconType.RibbonPanel) 
        {
            // Row children are deferred, but the launcher node is added at once, so Items holds at
            // least that node after construction.
            LazyLoad = true;
            UpdateLabel();

            Items.Add(new RibbonDialogBoxLauncherTVItem(PanelSource.DialogBoxLauncher, CUIFile));
        }

        //--------------------------------------------------------------------------------

        internal override void UpdateLabel()
        {
            if (PanelSource != null)
                Header = Util.ReplaceNewLineWithSpace((string.IsNullOrEmpty(PanelSource.Name)
                                                        ? PanelSource.Text : PanelSource.Name));
        }

        //-----------------------------------------------------------------------------------

        /// <summary>
        /// This function initializes the child items of this node
        /// </summary>
        internal override void initChildItems()
        {
            // Do this item and return.
            if (LazyLoad)
            {
                // While LazyLoad is set only a placeholder is created and no row or separator
                // nodes are built.
                createPlaceholderItem();
                return;
            }
            
            int rowCount = 1;
            bool hasBreakOnTheEnd = false;
            // The launcher is re-added only when the children were cleared, so it sits ahead of
            // the rows built below.
            if (Items.Count == 0)
            {
                Items.Add(new RibbonDialogBoxLauncherTVItem(PanelSource.DialogBoxLauncher, CUIFile));
            }
            foreach (RibbonItem ribbonItem in PanelSource.Items)
            {
                if ((ribbonItem is RibbonRow))
                {
                    RibbonRow ribbonRow = (ribbonItem as RibbonRow);
                    RibbonRowTVItem ribbonRowItem = new RibbonRowTVItem(ribbonRow, CUIFile);
                    // Rows are numbered from 1 in model order with the localized format string;
                    // breaks do not advance the counter, so the second row gets the format applied
                    // to 2 wherever breaks fall.
                    ribbonRowItem.Header = string.Format(LocalResources.GetString("ID_MENU0047"), rowCount++);
                    ribbonRowItem.initChildItems();
                    this.Items.Add(ribbonRowItem);
                }
                else if ((ribbonItem is RibbonPanelBreak))
                {
                    RibbonPanelBreak ribbonBreak = (ribbonItem as RibbonPanelBreak);
                    RibbonPanelSlideoutSeparatorTVItem item = new RibbonPanelSlideoutSeparatorTVItem(ribbonBreak, CUIFile);
                    this.Items.Add(item);
                    // The flag is set by any break, not only a trailing one, and stays true even
                    // if rows follow it.
                    hasBreakOnTheEnd = true;
                }
            }
            // With no break anywhere in the model, one is appended to PanelSource.Items itself, so
            // building the tree can change the model.
            if (!hasBreakOnTheEnd)
            {
                RibbonPanelBreak ribbonBreak = new RibbonPanelBreak(PanelSource);
                PanelSource.Items.Add(ribbonBreak);
                RibbonPanelSlideoutSeparatorTVItem item = new RibbonPanelSlideoutSeparatorTVItem(ribbonBreak, CUIFile);
                this.Items.Add(item);
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            if (sourceItem is RibbonPanelSourceTVItem)
            {
                // Dropping a whole panel onto this one is delegated to the parent with this node
                // as the target, so the panel lands beside this node rather than inside it.
                return Parent.OnCloneItem(sourceItem, this, overMode, ref mAction, ref cAction);
            }

            RibbonRowTVItem sourceRowItem = sourceItem as RibbonRowTVItem;
            // Only rows are cloned into a panel; any other source, or a missing panel source,
            // returns null.
            if (sourceRowItem == null || PanelSource == null)
                return null;

            RibbonRow originalRow = sourceRowItem.Row;
            RibbonRow newRow = new RibbonRow(PanelSource);
            // The copy is parented to this panel and appended at the end of both the model and the
            // tree; the hover target and mode are not consulted.
            newRow.CopyFrom(originalRow);
            PanelSource.Items.Add(newRow);

            RibbonRowTVItem item = new RibbonRowTVItem(newRow, CUIFile);
            Items.Add(item);
            // Renumbering after the append gives the new row the next number after the existing
            // rows.
            UpdateRowFlagAndLabel();

            PanelSource.SetIsModified();
            return newRow;
        }

        internal void UpdateRowFlagAndLabel()
        {
            // Row numbering is recomputed over all current child nodes, not just the new or moved
            // ones.
            UpdateRowLabels(Items);
        }

        internal static void UpdateRowLabels(ItemCollection items)
        {
            // update item header
            string rowTitleFlag = LocalResources.GetString("ID_MENU0047");
            // Only row nodes are counted; launcher and separator nodes are skipped without
            // advancing the number, so launcher, row, separator, row numbers the rows 1 and 2.
            int rowCount = 1;
            foreach (CUITVItem tvItem in items)
            {
                string rowTitle = string.Format(rowTitleFlag, rowCount);
                RibbonRowTVItem rowTvItem = tvItem as RibbonRowTVItem;
                if (rowTvItem != null)
                {
                    // Header and the row's Text are written only when the header differs from the
                    // expected title, so rows already in place are untouched and each renamed
                    // row's Text matches its header.
                    if (rowTitle != tvItem.Header?.ToString())
                    {
                        rowTvItem.Header = rowTitle;
                        if (rowTvItem.Row != null)
                        {
                            rowTvItem.Row.Text = rowTitle;
                        }
                    }
                    rowCount++;
                }
            }
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            //check for special cases first
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                // A drop onto another panel reorders panels in the parent; any other target
                // reorders this panel's rows.
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }

            ReOrderingNodes(PanelSource.Items, draggedElements, mouseOverTVItem, insertAfter);
            // The model order is changed first, then the tree is rebuilt from it and the rows
            // renumbered before the panel is marked modified.
            reInitChildItems();
            UpdateRowFlagAndLabel();
            PanelSource.SetIsModified();

            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0010", new RoutedEventHandler(commandNewRibbonPanel));
            addEditContextMenuItem(cm, "ID_MENU0011", new RoutedEventHandler(commandNewRibbonRow));
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true, false);
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // An empty clipboard list does nothing; otherwise the flag passed to doPaste depends
            // only on whether the first copied item is a panel source.
            if (MainWindow.Instance.CopiedItems.Count == 0) return;
            if (MainWindow.Instance.CopiedItems[0] is RibbonPanelSourceTVItem)
            {
                doPaste(sender, e, true);
            }
            else
            {
                doPaste(sender, e, false);
            }
        }

        // Validation helper.
        //
        // mSetTitleToo: importnat variable. if it is true, the panelsource's text | title also
        // will be set with the name. 
        protected override bool brotherExist(string name)
        {
            // Names are checked against the panels in the parent's collection, ignoring case under
            // the invariant culture, so names differing only in case count as equal; if the
            // parent's tag is not that collection, no match is reported.
            RibbonPanelSourceCollection panelsources = Parent.Tag as RibbonPanelSourceCollection;
            if (panelsources != null)
            {
                foreach (RibbonPanelSource panelSource in panelsources)
                {
                    if (String.Compare(panelSource.Name, name, true, CultureInfo.InvariantCulture) == 0)
                        return true;
                }
            }
            return false;
        }

        protected override void setNewName(String name)
        {
            PanelSource.Name = name;
            // mSetTitleToo works once: when set, Text is also replaced by the name and the flag is
            // cleared, so later renames change only Name.
            if (mSetTitleToo)
            {
                PanelSource.Text = name;
                mSetTitleToo = false;
            }
            // update all references to this panelsource if any (there should be only one)
            UpdateTextOfPanelReferences(getRibbonTabsTVItem());
        }

        /// <summary>
        /// Other panels may be dropped beside this node and rows inside it.
        /// </summary>
        static public DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
            new DropPermissionInfo(typeof(RibbonPanelSourceTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonRowTVItem), AllowedDropLocation.Child),
        };

        //-----------------------------------------------------------------------------------

        private void UpdateTextOfPanelReferences(CUITVItem item)
        {
            // Nothing is refreshed when no tabs node is given or the tag is not a panel source.
            if (item == null || PanelSource == null)
                return;

            // Exactly two levels below the given node are walked, tabs and then their children,
            // and a reference is refreshed when its PanelId equals this panel's Id.
            foreach (CUITVItem tabItem in item.Items)
            {
                foreach (CUITVItem panelItem in tabItem.Items)
                {
                    RibbonPanelSourceReferenceTVItem panelReferenceTvItem = panelItem as RibbonPanelSourceReferenceTVItem;
                    if (panelReferenceTvItem != null && panelReferenceTvItem.PanelSourceReference.PanelId == PanelSource.Id)
                    {
                        // Just to update the Label for the panelReference item.
                        panelReferenceTvItem.UpdateLabel();
                    }
                }
            }
        }

        protected override bool OnRemoveElement()
        { 
            RibbonRoot ribbonRoot = Ribbon;

            // find all tab item by panelsource.
            RootRibbonTabsTVItem rootTabsTvItem = (RootRibbonTabsTVItem)TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.RibbonRoot.RibbonTabSources);
            Collection<RibbonTabSourceTVItem> tabsToUpdate = new Collection<RibbonTabSourceTVItem>();

            foreach (RibbonTabSource tabSource in CUIFile.MenuGroup.RibbonRoot.RibbonTabSources)
            {
                // Tabs are matched through this panel's ElementID, and the loop ends at the first
                // tab holding such a reference, so at most one tab node is queued.
                RibbonPanelSourceReference panelSourceReference = tabSource.Find(PanelSource.ElementID);
                if (panelSourceReference != null)
                {
                    RibbonTabSourceTVItem ribbonTabSourceTvItem = (RibbonTabSourceTVItem)TreeView.FindTreeViewItemByTag(tabSource);
                    if (ribbonTabSourceTvItem == null)
                    {
                        break;
                    }
                    else
                    {
                        tabsToUpdate.Add(ribbonTabSourceTvItem);
                    }
                    break; // A panel can be contained by only one tab
                }
            }

            // If there is one or more tab containing this panelsource : try to update every 
            // workspace if any of them use same tab which is referenced by this panelsource
            Collection<WSRibbonTabTVItem> wsTabTVItems = new Collection<WSRibbonTabTVItem>();
            // For the queued tab, every workspace with a tree node is searched for a reference to
            // that tab by menu group name and element id, and each matching workspace tab node is
            // queued.
            foreach (RibbonTabSourceTVItem tabSourceTVItem in tabsToUpdate)
            {
                foreach (Workspace workspace in CUIFile.Workspaces)
                {
                    WorkspaceTVItem workspaceTVItem = (WorkspaceTVItem)TreeView.FindTreeViewItemByTag(workspace);
                    if(workspaceTVItem == null)
                        continue;
                
                    // search if in this workspace 
                    WSRibbonTabSourceReference wsTabSourceReference =
                       workspace.WorkspaceRibbonRoot.FindTabReference(tabSourceTVItem.TabSource.MenuGroup.Name, tabSourceTVItem.TabSource.ElementID);
                
                    if (wsTabSourceReference != null)
                    {
                        WSRibbonTabTVItem wsTabTVItem = (WSRibbonTabTVItem)workspaceTVItem.TreeView.FindTreeViewItemByTag(wsTabSourceReference);
                        if(wsTabTVItem != null)
                            wsTabTVItems.Add(wsTabTVItem);
                        
                    }
                    
                }
            }

            // The affected nodes are gathered before RemovePanel runs; afterwards each queued tab
            // and workspace tab node rebuilds its children from the updated model.
            this.Ribbon.RemovePanel(PanelSource);

            foreach (RibbonTabSourceTVItem tabItem in tabsToUpdate)
            {
                tabItem.reInitChildItems();
            }

            foreach (WSRibbonTabTVItem tabItem in wsTabTVItems)
            {
                tabItem.reInitChildItems();
            }

            return true;
        }
    }
}
