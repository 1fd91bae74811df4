/*
 * Shows one ribbon tab in the customization tree and keeps the tree and the tab's data in step.
 * The node's Tag is the RibbonTabSource, and its children are panel references, built lazily with
 * invalid ones skipped. Dropping or pasting a panel or panel reference creates a new
 * RibbonPanelSourceReference, inserts it into TabSource.Items and adds a matching tree node at the
 * same relative position. Drops and reorders of one tab onto another go to the base class.
 * Workspace customization mode stashes the child nodes in mHiddenPanels and shows only a checkbox,
 * and leaving the mode restores them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.ObjectModel;
using EvnoTec.ZaldeLix.Windows;
using EvnoTec.ZaldeLix.Windows.Data;
namespace EvnoTec.ZaldeLix.Customization
{
    #region RibbonTabSource

    class RibbonTabSourceTVItem : RibbonContainerTVItem
    {
        /// <summary>
        /// Child nodes taken out of Items by EnterCustomizeWorkspaceMode;
        /// ExitCustomizeWorkspaceMode appends them back in the same order and empties the list.
        /// </summary>
        ArrayList mHiddenPanels = new ArrayList();
        /// <summary>
        /// One-shot flag read by setNewName: when true, the next rename also overwrites the tab's
        /// Text, and the flag is then reset to false.
        /// </summary>
        internal bool UpdateDisplayNameToo { get; set; }

        internal RibbonTabSource TabSource
        {
            get { return Tag as RibbonTabSource; }
        }

        /// <summary>
        /// Panels and panel references may be dropped into a tab as children; another tab may only
        /// be dropped beside it as a sibling.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(RibbonPanelSourceTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonPanelSourceReferenceTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonTabSourceTVItem), AllowedDropLocation.Brother)
        };

        public RibbonTabSourceTVItem(RibbonTabSource tabSource, CustomizationSection custSection)
            : base(custSection, tabSource, TreeViewItemType.RibbonTab, TreeViewItemIconType.RibbonTab,null, true)
        {
            this.LazyLoad = true;
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            if (TabSource != null)
            {
                // Name wins over Text, which is used only when Name is null or empty. Nothing
                // changes when Tag is not a RibbonTabSource.
                Header = Util.ReplaceNewLineWithSpace(!string.IsNullOrEmpty(TabSource.Name) ? TabSource.Name : TabSource.Text);
            }
        }

        internal override void initChildItems()
        {
            if (TabSource == null || TabSource.Items == null)
                return;
            // While lazy, a tab that has references gets only a placeholder child and returns;
            // once LazyLoad is cleared the real nodes are built. A lazy tab with no references
            // falls through to a loop over zero items and gets no children.
            if (LazyLoad && TabSource.Items.Count > 0)
            {
                createPlaceholderItem();
                return;
            }
            foreach (RibbonPanelSourceReference child in TabSource.Items)
            {
                RibbonPanelSourceReferenceTVItem panelSourceReferenceTVItem = new RibbonPanelSourceReferenceTVItem(child, CUIFile);
                // References that fail IsRibbonPanelSourceReferenceValid stay in TabSource.Items
                // but get no tree node.
                if (panelSourceReferenceTVItem.IsRibbonPanelSourceReferenceValid)
                {
                    this.Items.Add(panelSourceReferenceTVItem);
                }
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
                                    MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction,
                                    ref ContainerCloneAction cAction)
        {
            if (sourceItem == null)
                return null;

            // A tab dropped onto a tab is a sibling operation, so the base class handles it.
            if ((sourceItem as RibbonTabSourceTVItem) != null) // Ribbon Tab
                return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);

            Collection<string> existingPanelAliases = new Collection<string>();

            RibbonPanelSourceReference newPanelSourceReference = null;
            RibbonPanelSource panelSource = null;

            // A dropped reference is copied into a new reference owned by this tab. The panel it
            // names is looked up through the source reference's own menu group so that it can be
            // re-homed below.
            if (sourceItem is RibbonPanelSourceReferenceTVItem)
            {
                RibbonPanelSourceReferenceTVItem refTvItem = sourceItem as RibbonPanelSourceReferenceTVItem;
                RibbonPanelSourceReference prs = refTvItem.PanelSourceReference;
                if (prs == null)
                {
                    return null;
                }
                newPanelSourceReference = new RibbonPanelSourceReference(TabSource);
                newPanelSourceReference.CopyFrom(prs);
                string panelId = prs.PanelId;
                if (!String.IsNullOrEmpty(panelId) && prs.MenuGroup != null)
                {
                    panelSource = prs.MenuGroup.RibbonRoot.FindPanel(panelId);
                }                
            }
            else if(sourceItem is RibbonPanelSourceTVItem)
            {
                // A dropped panel gets a new reference that points at its ElementID.
                RibbonPanelSourceTVItem pvItem = sourceItem as RibbonPanelSourceTVItem;
                if (pvItem.PanelSource == null)
                    return null;

                newPanelSourceReference = new RibbonPanelSourceReference(TabSource);
                newPanelSourceReference.PanelId =pvItem.PanelSource.ElementID;
                panelSource = pvItem.PanelSource;
            }
            else
                return null;



            // Under Fail, the panel is made to exist in this tab's file. The first alias of the
            // source panel that matches a panel here wins; otherwise the panel is cloned into this
            // file's panel collection with a Merge action. The reference is repointed only if one
            // of these yields a panel; otherwise it keeps the copied PanelId.
            if (cAction == ContainerCloneAction.Fail)
            {
                if (panelSource != null)
                {
                    RibbonPanelSource foundPanelSource = null;
                    foreach (string alias in panelSource.Aliases)
                    {
                        foundPanelSource = CUIFile.MenuGroup.RibbonRoot.FindPanelWithAlias(alias);
                        if (foundPanelSource != null)
                            break;
                    }
                    ContainerCloneAction containerCloneAction = ContainerCloneAction.Merge;
                    if (foundPanelSource == null)
                        foundPanelSource = CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources.Clone(panelSource, null, ref containerCloneAction) as RibbonPanelSource;
                    if (foundPanelSource != null)
                    {
                        newPanelSourceReference.PanelId = foundPanelSource.ElementID;
                    }
                }
            }

            // Dropping onto an existing panel reference inserts the new one before it in the data;
            // any other target appends it at the end.
            RibbonPanelSourceReferenceTVItem mouseTVItem = mouseOverTVItem as RibbonPanelSourceReferenceTVItem;
            if (mouseTVItem != null && mouseTVItem.PanelSourceReference != null)
            {
                int index = TabSource.Items.IndexOf(mouseTVItem.PanelSourceReference);
                TabSource.Items.Insert(index, newPanelSourceReference);
            }
            else
                TabSource.Items.Add(newPanelSourceReference);

            RibbonPanelSourceReferenceTVItem tvSourceItem = new RibbonPanelSourceReferenceTVItem(newPanelSourceReference, CUIFile);
            // The tree node goes before the target reference when it is a child here; otherwise
            // it is appended at the end.
            int tvIndex = (mouseTVItem != null && mouseTVItem.PanelSourceReference != null) ? this.Items.IndexOf(mouseTVItem) : -1;
            if (tvIndex >= 0)
                this.Items.Insert(tvIndex, tvSourceItem);
            else
                this.Items.Add(tvSourceItem);
            // The returned value is the new RibbonPanelSourceReference, which is the Tag of the
            // node just added.
            Ribbon.SetIsModified();

            return tvSourceItem.Tag;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Hovering over another tab means tabs are being reordered, which the parent handles.
            if (mouseOverTVItem.GetType() == GetType())
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);


            if (TabSource == null)
                return null;

            // Reorders the data list first, then rebuilds the child nodes from it so the tree
            // matches.
            ReOrderingNodes(TabSource.Items, draggedElements, mouseOverTVItem, insertAfter);

            reInitChildItems();
            Ribbon.SetIsModified();
            return this.Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0009", new RoutedEventHandler(commandNewTab));
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected void commandNewTab(Object sender, EventArgs e)
        {
            // New tabs are created by the parent root tabs node, not by this tab.
            RootRibbonTabsTVItem rootRibbonTabs = Parent as RootRibbonTabsTVItem;
            rootRibbonTabs.createNewRibbonTab();            
        }

        protected override void commandRemove(Object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true,false);
        }

        internal override void commandPaste(Object sender, EventArgs e)
        {
            if (MainWindow.Instance.CopiedItems.Count == 0)
                return;
            // Only the first copied item decides the mode for the whole paste: true when it is a
            // tab, false otherwise.
            if (MainWindow.Instance.CopiedItems[0] is RibbonTabSourceTVItem)
                doPaste(sender, e, true);
            else
                doPaste(sender, e, false);
        }

        protected override void setNewName(string name)
        {
            if (TabSource != null)
            {
                TabSource.Name = name;
                if (UpdateDisplayNameToo)
                {
                    TabSource.Text = name;
                    UpdateDisplayNameToo = false;
                }
            }
        }

        protected override bool OnRemoveElement()
        {
            // Detaches the tab data from the parent's TabSources only when the parent is a
            // RootRibbonTabsTVItem; the result is true in every case.
            RootRibbonTabsTVItem rootRibbonTabs = Parent as RootRibbonTabsTVItem;
            if (rootRibbonTabs != null && TabSource != null)
            {
                rootRibbonTabs.TabSources?.Remove(TabSource);
            }
            return true;
        }

        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            // Every current child node is stashed and Items is emptied, so in this mode the tab
            // shows only its checkbox.
            mHiddenPanels.AddRange(this.Items);
            this.Items.Clear();
            int count = 0;
            IEnumerable tabs = ws.WorkspaceRibbonRoot.WorkspaceTabs;
            this.CheckBoxChecked = false;
            foreach (WSRibbonTabSourceReference tab in tabs)
            {
                // The checkbox ends up checked when at least one workspace tab reference names
                // this tab by both menu group name and tab ID, compared ordinally and so
                // case-sensitively. It is cleared first so that a tab with no match stays
                // unchecked.
                if (tab != null && tab.TabSource != null && string.CompareOrdinal(tab.MenuGroup, TabSource.MenuGroup.Name) == 0
                    && string.CompareOrdinal(tab.TabId, TabSource.ElementID) == 0)
                {
                    this.CheckBoxChecked = true;
                    count++;
                }
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {
            foreach (CUITVItem tvItem in mHiddenPanels)
            {
                this.Items.Add(tvItem);
            }
            mHiddenPanels.Clear();
        }
    }

    #endregion
    
}
