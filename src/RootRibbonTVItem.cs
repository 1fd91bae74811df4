/*
 * Builds and edits the ribbon part of the customization tree. RootRibbonTVItem lazily creates
 * three children over the menu group's ribbon root (tabs, panels and contextual tab states) and,
 * in workspace customization mode, hides all but the tabs node. RootRibbonPanelsTVItem mirrors the
 * RibbonPanelSources collection: it builds or rebuilds one node per panel not hidden in the
 * editor, and accepts drops of panel sources, toolbars and dashboard panels. Toolbars and
 * dashboard panels are converted into new panel sources row by row through
 * CloneToolbarOrDashBoardItem, which maps each toolbar item to a ribbon item and recurses into
 * flyouts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Windows;
using EvnoTec.ZaldeLix.Windows.Data;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RootRibbonTVItem: RibbonContainerTVItem
    {
        /// <summary>
        /// Section the three child nodes are built from once lazy loading is turned off.
        /// </summary>
        private CustomizationSection mCustSection;
        /// <summary>
        /// Children other than the tabs node, removed from Items while in workspace customization
        /// mode and re-added when leaving it.
        /// </summary>
        protected ArrayList mHiddenItems = new ArrayList();
        /// <summary>
        /// Panel sources and tabs may be dropped onto the root as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(RibbonPanelSourceTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonTabSourceTVItem), AllowedDropLocation.Child)
        };
        public RootRibbonTVItem(CustomizationSection custSection)
            : base(custSection, null, TreeViewItemType.RibbonRoot, 
                  TreeViewItemIconType.RibbonRoot, "ID_INFO3015", true)
        {
            mCustSection = custSection;
            LazyLoad = true;
        }

        internal override void initChildItems()
        {
            // While lazy, only a placeholder child is added so that the node can be expanded; the
            // three real nodes are built on a call made with LazyLoad cleared.
            if (LazyLoad)
            {
                createPlaceholderItem();
            }
            else
            {
                if (mCustSection != null)
                {
                    var foundTabs = new RootRibbonTabsTVItem(
                            mCustSection.MenuGroup.RibbonRoot.RibbonTabSources, 
                            mCustSection);
                    var foundPanels = new RootRibbonPanelsTVItem(
                            mCustSection.MenuGroup.RibbonRoot.RibbonPanelSources, 
                            mCustSection);
                    var foundContextualTabStates = new RibbonContextualTabStatesTVItem(
                            mCustSection.MenuGroup.RibbonRoot.RibbonTabSelectors, 
                            mCustSection);

                    // Nodes are added in a fixed order, tabs first, and each then builds its own
                    // children. Because those nodes set LazyLoad themselves, this may give them
                    // only placeholders.
                    this.Items.Add(foundTabs);
                    this.Items.Add(foundPanels);
                    this.Items.Add(foundContextualTabStates);

                    foundTabs.initChildItems();
                    foundPanels.initChildItems();
                    foundContextualTabStates.initChildItems();
                }
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Hands the clone to the child whose type equals the type of the source node's parent.
            // For example, a RibbonPanelSourceTVItem under a RootRibbonPanelsTVItem goes to this
            // node's RootRibbonPanelsTVItem. With no such child the result is null.
            foreach (CUITVItem item in this.Items)
            {
                if (sourceItem.Parent.GetType() == item.GetType())
                {
                    return item.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
                }
            }
            return null;
        }

        public void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            // Children must exist before they can be split into the tabs node and hidden items.
            if (LazyLoad)
                loadSubTVItems();
            foreach (var item in this.Items)
            {
                RootRibbonTabsTVItem tab = item as RootRibbonTabsTVItem;
                if (tab != null)
                {
                    // The tabs node shows its checkboxes and passes the workspace on; every other
                    // child is only collected here.
                    tab.CheckBoxVisibility = Visibility.Visible;
                    tab.EnterCustomizeWorkspaceMode(workspace);
                }
                else
                {
                    mHiddenItems.Add(item);
                }

            }
            // Removal happens after the loop because removing from Items while enumerating it
            // would change the collection being walked.
            foreach (var item in mHiddenItems)
            {
                this.Items.Remove(item);
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {

            // Only the first tabs node found is switched back, and then the loop stops. Hidden
            // items are appended after it, so the tabs node keeps the first position it had when
            // the tree was built.
            foreach (var item in this.Items)
            {
                RootRibbonTabsTVItem tab = item as RootRibbonTabsTVItem;
                if (tab != null)
                {
                    tab.CheckBoxVisibility = Visibility.Collapsed;
                    tab.ExitCustomizeWorkspaceMode();
                    break;
                }
            }
            foreach (var item in mHiddenItems)
            {
                this.Items.Add(item);
            }
            mHiddenItems.Clear();
        }
    }

    /// <summary>
    /// Tree node over the ribbon root's RibbonPanelSources collection, which is its Tag; each
    /// visible panel source becomes a RibbonPanelSourceTVItem child.
    /// </summary>
    class RootRibbonPanelsTVItem :RibbonContainerTVItem
    {
        internal RibbonPanelSourceCollection PanelSources
        {
            get { return Tag as RibbonPanelSourceCollection; }
        }

        /// <summary>
        /// Ribbon panel sources and toolbars may be dropped here as children; OnCloneItem also
        /// converts dashboard panels.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(RibbonPanelSourceTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.Child)
        };
        public RootRibbonPanelsTVItem(RibbonPanelSourceCollection panelSources, CustomizationSection custSection)
            : base(custSection, panelSources, TreeViewItemType.RibbonPanels, TreeViewItemIconType.RibbonPanel, 
                  "IDS_PANEL", true)
        {
            LazyLoad = true;
        }

        internal override void initChildItems()
        {
            if (PanelSources == null)
                return;
            // A lazy node with panels gets only a placeholder; an empty collection falls through
            // to a loop with nothing to do.
            if (LazyLoad && PanelSources.Count >0)
            {
                createPlaceholderItem();
                return;
            }
            if (PanelSources == null)
                return;
            foreach (RibbonPanelSource panel in this.PanelSources)
            {
                // Panels flagged IsHiddenInEditor get no node.
                if (!panel.IsHiddenInEditor)
                {
                    RibbonPanelSourceTVItem panelSource = new RibbonPanelSourceTVItem(panel, CUIFile);

                    // The header falls back from Name to Text, and to the localized string for
                    // IDS_PANEL when both are null or empty.
                    if (!String.IsNullOrEmpty(panel.Name))
                        panelSource.Header = panel.Name;
                    else if (!String.IsNullOrEmpty(panel.Text))
                        panelSource.Header = panel.Text;
                    else
                        panelSource.Header = LocalResources.GetString("IDS_PANEL");

                    // Each panel node builds its children before it is attached.
                    panelSource.initChildItems();
                    this.Items.Add(panelSource);
                }
            }
        }

        internal override void reInitChildItems()
        {
            // Rebuilds with reuse so that existing panel nodes survive a reorder instead of being
            // recreated.
            reInitRibbonPanelItems(PanelSources, CUIFile, this, true);
        }

        /// <summary>
        /// Rebuilds parent's children in ribbonPanels order. With reuseItem, existing children are
        /// indexed by their Tag, with the first node winning for duplicate Tags, and Items is
        /// cleared. A panel that already had a node then gets that same node back, even when it is
        /// hidden in the editor, and panels without one get a new node unless hidden. Without
        /// reuseItem, Items is not cleared here, so new nodes are appended after whatever children
        /// are already there.
        /// </summary>
        internal static void reInitRibbonPanelItems(RibbonPanelSourceCollection ribbonPanels, CustomizationSection custSection,
                                                    CUITVItem parent, bool reuseItem)
        {
            if (ribbonPanels == null)
                return;

            Hashtable htOriginalItems = null;
            if (reuseItem)
            {
                htOriginalItems = new Hashtable();
                foreach (CUITVItem originalItem in parent.Items)
                {
                    if (originalItem?.Tag != null && !htOriginalItems.ContainsKey(originalItem.Tag))
                        htOriginalItems.Add(originalItem.Tag, originalItem);
                }
                parent.Items.Clear();
            }

            foreach (RibbonPanelSource panel in ribbonPanels)
            {
                CUITVItem mpTVItem = null;
                if (reuseItem && htOriginalItems != null && htOriginalItems.Contains(panel))
                    mpTVItem = htOriginalItems[panel] as CUITVItem;
                if (mpTVItem == null && !panel.IsHiddenInEditor)   // if not reusing or not existing TVItem, then create new
                {
                    RibbonPanelSourceTVItem panelSource = new RibbonPanelSourceTVItem(panel, custSection);

                    if (!String.IsNullOrEmpty(panel.Name))
                        panelSource.Header = panel.Name;
                    else if (!String.IsNullOrEmpty(panel.Text))
                        panelSource.Header = panel.Text;
                    else
                        panelSource.Header = LocalResources.GetString("IDS_PANEL");

                    panelSource.initChildItems();
                    mpTVItem = panelSource;
                }
                if (mpTVItem != null)             // put the reused or newly created PanelSource TVItem to parentTVItem
                    parent.Items.Add(mpTVItem);
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
                                     MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction,
                                     ref ContainerCloneAction cAction)
        {
            // Result of the clone: the new or replaced panel source, or null when nothing was
            // produced or the source type is not handled.
            RibbonPanelSource foundPanel = null;
            if (sourceItem is RibbonPanelSourceTVItem)
            {
                RibbonPanelSourceTVItem sourcePanelTVItem = sourceItem as RibbonPanelSourceTVItem;
                RibbonPanelSource sourcePanel = sourcePanelTVItem.PanelSource;
                string errMessage = null;
                RibbonPanelSourceCollection panelSources = CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources;
                // IsTextFree is false when some panel in this file already uses the source panel's
                // Text.
                bool existsPanelWithMatchingText = !panelSources.IsTextFree(sourcePanel.Text);
                if (existsPanelWithMatchingText)
                {
                    // Fail and ThrowException both abort the drop by throwing
                    // DuplicateContainerException.
                    if (cAction == ContainerCloneAction.Fail || cAction == ContainerCloneAction.ThrowException)
                        throw new DuplicateContainerException(errMessage);
                    else if (cAction == ContainerCloneAction.Merge || cAction == ContainerCloneAction.Rename)
                    {
                        // Merge and Rename build a free text from the localized ID_MENU0048
                        // string, a space and the dragged node's header, then append a counter.
                        // With header Draw and that string written as S, the tries are S Draw, S
                        // Draw1, S Draw2 and so on. This continues until both IsTextFree and
                        // FindRibbonPanelWithText show the text is unused.
                        int n = 0;
                        string newText = LocalResources.GetString("ID_MENU0048")+" " + sourceItem.Header.ToString();
                        while (!panelSources.IsTextFree(newText) || (panelSources.FindRibbonPanelWithText(newText) != null))
                        {
                            ++n;
                            newText = LocalResources.GetString("ID_MENU0048") + " " + sourceItem.Header.ToString() + n;
                        }
                        // The copy takes the unique text as both Name and Text and is added to the
                        // collection and to this node's children.
                        foundPanel = new RibbonPanelSource(CUIFile.MenuGroup.RibbonRoot);
                        foundPanel.CopyFrom(sourcePanel);
                        foundPanel.Name = newText;
                        foundPanel.Text = newText;
                        RibbonPanelSourceTVItem dupPanelTVItem = new RibbonPanelSourceTVItem(foundPanel, CUIFile);
                        CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources.Add(foundPanel);
                        this.Items.Add(dupPanelTVItem);
                        
                    }
                    else if (cAction == ContainerCloneAction.Replace)
                    {
                        // foundPanel is still null on this path, so the panel to overwrite is
                        // found by the dragged node's header. If none matches, nothing changes and
                        // null is returned; no new tree node is added either way.
                        if (foundPanel == null)
                            foundPanel = panelSources.FindRibbonPanelWithText(sourceItem.Header.ToString());
                        if (foundPanel != null)
                        {
                            foundPanel.CopyFrom(sourcePanel);
                        }
                    }

                }
                else
                {
                    // With no clash, the source is copied into a new panel that is added to the
                    // collection and the tree.
                    foundPanel = new RibbonPanelSource(CUIFile.MenuGroup.RibbonRoot);
                    foundPanel.CopyFrom(sourcePanel);
                    RibbonPanelSourceTVItem dupPanelTVItem = new RibbonPanelSourceTVItem(foundPanel, CUIFile);
                    CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources.Add(foundPanel);                    
                    string pasteText = "{0} " + LocalResources.GetString("ID_MENU0048");
                    // Pasting within the same section appends a space and the localized
                    // ID_MENU0048 string to Text, and to Name when it is set; an empty Name takes
                    // the new Text. From another section the copied names are kept.
                    if (sourceItem.CUIFile == CUIFile)
                    {
                        foundPanel.Text = String.Format(pasteText, foundPanel.Text);
                        if (!String.IsNullOrEmpty(foundPanel.Name))
                            foundPanel.Name = String.Format(pasteText, foundPanel.Name);
                        else
                            foundPanel.Name = foundPanel.Text;
                    }
                    dupPanelTVItem.Header = foundPanel.Name;
                    this.Items.Add(dupPanelTVItem);
                }
            }
            else if (sourceItem is ToolbarTVItem)
            {
                // A toolbar becomes a new panel source, or nothing when CloneFromToolbar refuses
                // it.
                foundPanel = CloneFromToolbar(sourceItem);
                if (foundPanel != null)
                {
                    RibbonPanelSourceTVItem newPanelSourceTVItem = new RibbonPanelSourceTVItem(foundPanel, CUIFile);
                    this.Items.Add(newPanelSourceTVItem);
                }
            }
            else if (sourceItem is PanelTVItem)
            {
                CustomizationSection src = sourceItem.CUIFile;
                // A dashboard panel always becomes a new panel source.
                foundPanel = CloneFromDashboard(sourceItem);
                if (foundPanel != null)
                {
                    RibbonPanelSourceTVItem newPanelSourceTVItem = new RibbonPanelSourceTVItem(foundPanel, CUIFile);
                    this.Items.Add(newPanelSourceTVItem);
                }
            }
            // Ribbon root items are marked modified on every path through this method, even when
            // no panel was created.
            CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.RibbonRootItems);
            return foundPanel;
        }

        /// <summary>
        /// Converts a toolbar into a new panel source already added to this file's panel
        /// collection, or returns null. A flyout whose target toolbar itself holds a flyout blocks
        /// the conversion. Targets are looked up by alias in this file, then in the main file, and
        /// unresolved targets are skipped in that check.
        /// </summary>
        internal RibbonPanelSource CloneFromToolbar(CUITVItem sourceItem)
        {
            ToolbarTVItem sourceToolbarTvItem = sourceItem as ToolbarTVItem;
            Toolbar sourceToolbar = sourceToolbarTvItem.Tag as Toolbar;

            RibbonItem newRibbonItem = null;
            bool containsFlyout = false;

            // check for nested flyouts.  If a flyout toolbar holds a flyout, do not create panel.
            foreach (ToolbarItemBase tibb in sourceToolbarTvItem.Toolbar.ToolbarItems)
            {
                if (tibb is ToolbarFlyout)
                {
                    ToolbarFlyout flyout = tibb as ToolbarFlyout;

                    Toolbar tb = CUIFile.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.ToolbarReference);

                    if (tb == null)
                        tb = Document.MainCuiFile.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.ToolbarReference);

                    if (tb == null)
                        continue;

                    foreach (ToolbarItemBase tibb1 in tb.ToolbarItems)
                    {
                        if (tibb1 is ToolbarFlyout)
                        {
                            containsFlyout = true;
                            break;
                        }
                    }
                }
            }
            if (containsFlyout)
                return null;

            // clone ribbon panel
            RibbonPanelSource newRibbonPanelSource = new RibbonPanelSource(CUIFile.MenuGroup.RibbonRoot);
            // Name and Text both take the toolbar's name, and the panel is added to the collection
            // before its rows are filled.
            newRibbonPanelSource.Text =
            newRibbonPanelSource.Name = sourceToolbar.Name;

            CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources.Add(newRibbonPanelSource);

            int ItemCount = sourceToolbarTvItem.Toolbar.ToolbarItems.Count;

            // Items are split into exactly two rows, the first taking the larger half. With 5
            // items ItemCountPerRow is 3, so row 0 gets indices 0 to 2 and row 1 gets 3 and 4.
            // With 0 items both rows are empty. Items that map to null are dropped, so a row can
            // be shorter.
            int ItemCountPerRow = (ItemCount + 1) / 2;
            int LoopStart = 0;
            int RowLoopIndex = 0;
            int RowLoopCount = ItemCountPerRow;
            while (RowLoopIndex !=2)
            {
                if (RowLoopIndex == 1)
                    RowLoopCount = ItemCount;
                RibbonRow newRow = new RibbonRow(newRibbonPanelSource);
                for (; LoopStart < RowLoopCount; LoopStart++)
                {
                    ToolbarItemBase tbiItem = sourceToolbarTvItem.Toolbar.ToolbarItems[LoopStart];

                    newRibbonItem = CloneToolbarOrDashBoardItem(tbiItem, newRow, true);
                    if (newRibbonItem != null)
                        newRow.Items.Add(newRibbonItem);
                }
                RowLoopIndex++;
                newRibbonPanelSource.Items.Add(newRow);
            }

            // A panel break follows the two rows.
            RibbonPanelBreak newPanelBreak = new RibbonPanelBreak(newRibbonPanelSource);
            newRibbonPanelSource.Items.Add(newPanelBreak);

            return newRibbonPanelSource;
        }

        /// <summary>
        /// Converts a dashboard panel into a new panel source already added to this file's panel
        /// collection. The result holds the rows of the upper tool panel, a panel break, then the
        /// rows of the lower tool panel.
        /// </summary>
        internal RibbonPanelSource CloneFromDashboard(CUITVItem sourceItem)
        {
            PanelTVItem sourcePanelTVItem = sourceItem as PanelTVItem;
            Panel destPanel = sourcePanelTVItem.Tag as Panel;

            // clone ribbon panel
            RibbonPanelSource newRibbonPanelSource = new RibbonPanelSource(CUIFile.MenuGroup.RibbonRoot);
            newRibbonPanelSource.Text =
            newRibbonPanelSource.Name = destPanel.Name;

            CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources.Add(newRibbonPanelSource);

            if (sourcePanelTVItem.Panel.UpperToolPanel != null)
            {
                // Makes exactly Rows rows, walking the items once with a shared index. A row-break
                // button ends the current row and is itself skipped. For example, Rows 2 with
                // items A, B, break, C, D gives rows A B and C D, while Rows 1 copies only A B.
                // Once the items run out, the remaining rows are empty.
                int rowCount = sourcePanelTVItem.Panel.UpperToolPanel.Rows;
                int ItemCount = sourcePanelTVItem.Panel.UpperToolPanel.ToolbarItems.Count;

                int LoopStart = 0;
                for (int loopIndex = 0; loopIndex < rowCount; loopIndex++)
                {
                    RibbonRow newRow = new RibbonRow(newRibbonPanelSource);

                    for (; LoopStart < ItemCount; LoopStart++)
                    {
                        ToolbarItemBase tbiItem = sourcePanelTVItem.Panel.UpperToolPanel.ToolbarItems[LoopStart];

                        ToolbarButton button = tbiItem as ToolbarButton;
                        if (button != null && button.IsRowBreak)
                        {
                            ++LoopStart;
                            break;
                        }

                        RibbonItem newRibbonItem = CloneToolbarOrDashBoardItem(tbiItem, newRow, false);
                        if (newRibbonItem != null)
                            newRow.Items.Add(newRibbonItem);
                    }
                    newRibbonPanelSource.Items.Add(newRow);
                }
            }
            // Always create PanelBreak between upper and lower panels.
            RibbonPanelBreak newPanelBreak = new RibbonPanelBreak(newRibbonPanelSource);
            newRibbonPanelSource.Items.Add(newPanelBreak);

            // from Lower Panel
            if (sourcePanelTVItem.Panel.LowerToolPanel != null)
            {
                // The same row rules as for the upper tool panel apply.
                int rowCount = sourcePanelTVItem.Panel.LowerToolPanel.Rows;
                int ItemCount = sourcePanelTVItem.Panel.LowerToolPanel.ToolbarItems.Count;

                int LoopStart = 0;
                for (int loopIndex = 0; loopIndex < rowCount; loopIndex++)
                {
                    RibbonRow newRow = new RibbonRow(newRibbonPanelSource);

                    for (; LoopStart < ItemCount; LoopStart++)
                    {
                        ToolbarItemBase tbiItem = sourcePanelTVItem.Panel.LowerToolPanel.ToolbarItems[LoopStart];

                        ToolbarButton button = tbiItem as ToolbarButton;
                        if (button != null && button.IsRowBreak)
                        {
                            ++LoopStart;
                            break;
                        }

                        RibbonItem newRibbonItem = CloneToolbarOrDashBoardItem(tbiItem, newRow, false);
                        if (newRibbonItem != null)
                            newRow.Items.Add(newRibbonItem);
                    }
                    newRibbonPanelSource.Items.Add(newRow);
                }
            }

            return newRibbonPanelSource;
        }

        /// <summary>
        /// Maps one toolbar item to a new ribbon item under parent, or returns null. A separator
        /// button becomes a RibbonSeparator with text --. A button with a macro becomes a command
        /// button that copies that macro and is named after the button, and other buttons give
        /// null. A control becomes a RibbonControl whose Text and Id are both the control type's
        /// string. Any other item type gives null.
        /// </summary>
        internal RibbonItem CloneToolbarOrDashBoardItem(ToolbarItemBase tib, RibbonItem parent, bool bFromToolbar)
        {
            RibbonItem newRibbonItem = null;
            if (tib is ToolbarButton)
            {
                ToolbarButton button = (ToolbarButton)tib;
                if (button.IsSeparator)
                {
                    newRibbonItem = new RibbonSeparator(parent);
                    RibbonSeparator rs = newRibbonItem as RibbonSeparator;
                    newRibbonItem.Text = "--";
                }
                else if (button.MenuMacroReference != null && button.MenuMacroReference.macro != null)
                {
                    RibbonCommandButton ribbonButton = new RibbonCommandButton(parent);
                    ribbonButton.CopyFrom(button.MenuMacroReference.macro);
                    ribbonButton.Text = button.Name;
                    newRibbonItem = ribbonButton;
                }
            }
            else if (tib is ToolbarFlyout)
            {
                // A flyout becomes a split button titled with the flyout name. Its children come
                // from a toolbar when converting a toolbar, or from a tool panel for a dashboard,
                // looked up by alias in this file and then the main file. An unresolved reference
                // leaves the split button empty.
                ToolbarFlyout flyout = tib as ToolbarFlyout;
                RibbonSplitButton sb = new RibbonSplitButton(parent);
                sb.Text = flyout.FlyoutName;

                if (bFromToolbar)
                {
                    Toolbar flyoutToolbar = CUIFile.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.ToolbarReference);

                    if (flyoutToolbar == null)
                        flyoutToolbar = Document.MainCuiFile.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.ToolbarReference);

                    if (flyoutToolbar != null)
                    {
                        foreach (ToolbarItemBase flyoutButton in flyoutToolbar.ToolbarItems)
                        {
                            // Nested items are always converted with bFromToolbar true.
                            newRibbonItem = CloneToolbarOrDashBoardItem(flyoutButton, sb, true);
                            if (newRibbonItem != null)
                                sb.Items.Add(newRibbonItem);

                            // The split button borrows both images from the first converted
                            // command button that has a macro reference; later children are
                            // checked only while both images are still null.
                            if (sb.SmallImage == null && sb.LargeImage == null)
                            {
                                RibbonCommandButton firstButton = newRibbonItem as RibbonCommandButton;
                                if (firstButton != null)
                                {
                                    MenuMacro w = firstButton.MenuMacroReference;
                                    if (w != null)
                                    {
                                        sb.LargeImage = w.macro.LargeImage;
                                        sb.SmallImage = w.macro.SmallImage;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {

                    ToolPanel flyoutToolPanel = CUIFile.MenuGroup.ToolPanels.FindToolPanelWithAlias(flyout.ToolbarReference);

                    if (flyoutToolPanel == null)
                        flyoutToolPanel = Document.MainCuiFile.MenuGroup.ToolPanels.FindToolPanelWithAlias(flyout.ToolbarReference);

                    if (flyoutToolPanel != null)
                    {
                        foreach (ToolbarItemBase panelItem in flyoutToolPanel.ToolbarItems)
                        {
                            // The same conversion and image rule as the toolbar branch apply to
                            // tool panel items.
                            newRibbonItem = CloneToolbarOrDashBoardItem(panelItem, sb, true);
                            if (newRibbonItem != null)
                                sb.Items.Add(newRibbonItem);

                            if (sb.SmallImage == null && sb.LargeImage == null)
                            {
                                RibbonCommandButton firstButton = newRibbonItem as RibbonCommandButton;
                                if (firstButton != null)
                                {
                                    MenuMacro w = firstButton.MenuMacroReference;
                                    if (w != null)
                                    {
                                        sb.LargeImage = w.macro.LargeImage;
                                        sb.SmallImage = w.macro.SmallImage;
                                    }
                                }
                            }
                        }
                    }
                }
                newRibbonItem = sb;
            }
            else if (tib is ToolbarControl)
            {
                ToolbarControl tc = tib as ToolbarControl;
                RibbonControl rc = new RibbonControl(parent);
                rc.Text = CommandList.GetStringForControlType(tc.ControlType);
                rc.Id = CommandList.GetStringForControlType(tc.ControlType);
                newRibbonItem = rc;
            }

            return newRibbonItem;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Reorders the panel data, then rebuilds the children with reuse so the tree follows
            // the new order.
            ReOrderingNodes(PanelSources, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.RibbonRootItems);
            return this.Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0010", new RoutedEventHandler(commandNewRibbonPanel));
            // Paste is enabled only when IsPasteAllowed returns true and IsEditEnable is set.
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), IsPasteAllowed() && IsEditEnable);
        }
    }
}
