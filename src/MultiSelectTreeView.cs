/*
 * Builds a WPF tree of customization elements from a CustomizationSection in one of four modes,
 * and adds multi-selection, keyboard commands, paste, duplicate and drag-and-drop on top of the
 * base TreeView's single selection. init hands off to a mode builder, which adds group nodes that
 * then fill their own children. The multi-selection lives in mSelectedItems, a
 * SelectedItemCollection that flags its member items; OnSelect updates it whenever the base
 * selection changes, and the mouse handlers decide Ctrl toggling, click-to-rename, context menus
 * and drag start. During a drag, OnPreviewDragOver stores ItemRoute, CurrentItemOverMode and
 * DragDropEffects, and OnPreviewDrop reads them, so a drop acts on the state left by the last
 * drag-over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Shapes;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Keeps its own ordered selection in mSelectedItems alongside the base TreeView's single
    /// selection. SelectedItem still reports the base selection, while SelectedItems,
    /// GetOrderedSelection, removal, cloning and dragging work on the multi-selection.
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
        /// <summary>
        /// Chosen by init. AllFiles and MainFile build the same main-file tree, but MainFile leaves
        /// out partial-file contents. PartialFile leaves out the workspaces node and the
        /// partial-file list. Workspace shows a single workspace as the root.
        /// </summary>
        internal enum TreeViewMode { AllFiles = 0, MainFile = 1, PartialFile = 2, Workspace = 3 }

        /// <summary>
        /// Re-entrancy guard for OnSelectedItemChanged. Clearing the selection inside OnSelect
        /// unselects items, which can raise the event again, and a nested call returns at once
        /// while this is true.
        /// </summary>
        private bool IsSelecting { get; set; }
        internal bool OverrideContextMenu { get; set; }
        /// <summary>
        /// While true, OnSelect ignores selection changes, so code can set IsSelected on an item
        /// without the multi-selection being rebuilt. It also stops OnSelectedItemChanged from
        /// consuming the HasObjectTypeWithNoProperty flag.
        /// </summary>
        internal bool InvalidSelectedItemChanged { get; set; }
        /// <summary>
        /// When true, Ctrl and Shift clicks count as plain clicks in OnSelect and replace the
        /// selection instead of extending it.
        /// </summary>
        internal bool InvalidMultiSelect { get; set; }
        /// <summary>
        /// Checked in OnPreviewMouseMove before a drag starts. False stops drags out of this tree
        /// but does not affect drops into it.
        /// </summary>
        internal bool AllowDrag { get; set; } = true;
        /// <summary>
        /// True while drag-over handling runs. Reset when the drag leaves, ends, or is dropped.
        /// </summary>
        internal bool IsDragging { get; private set; }
        /// <summary>
        /// Path to the item under the pointer, as sibling indexes from the root joined by '|',
        /// built by updateItemRoute. An empty value means the current target is rejected, and
        /// OnPreviewDrop then ignores both tree-item and command-list data.
        /// </summary>
        private string ItemRoute { get; set; } = string.Empty;
        /// <summary>
        /// Set at mouse down: the selection count if the pressed item was already selected,
        /// otherwise 0. Mouse up reads it for rename and Ctrl-toggle decisions.
        /// </summary>
        private int MouseDownItemSelected { get; set; }
        /// <summary>
        /// Last effect computed by OnPreviewDragOver. Drop and drag-leave copy it back into their
        /// event args.
        /// </summary>
        internal DragDropEffects DragDropEffects { get; private set; }
        /// <summary>
        /// Set when the drop route or placement mode changes, so the insertion marker is redrawn.
        /// Cleared when no drop is possible or the drag ends.
        /// </summary>
        internal bool DrawInsertionMarker { get; private set; }
        /// <summary>
        /// Where a drop or paste lands relative to the target item: Top places before it, Bottom
        /// after it, Middle inside it. This is shared state. Drag-over sets it, and drop, paste,
        /// duplicate and cloneTreeViewItems read it, so callers set it before cloning.
        /// </summary>
        internal TVItemOverMode CurrentItemOverMode { get; set; } = TVItemOverMode.Middle;
        internal TreeViewMode Mode { get; private set; }
        /// <summary>
        /// Hides the base property with a typed view. Returns null when nothing is selected or when
        /// the selection is not a CUITVItem.
        /// </summary>
        internal CUITVItem SelectedItem
        {
            get
            {
                return base.SelectedItem as CUITVItem;
            }
        }
        internal Dictionary<string, Tuple<CustomizationElement, CustomizationElement, CustomizationElement>> MoveData { get; set; }

        private SelectedItemCollection mSelectedItems;
        /// <summary>
        /// Stopped on any key press and on mouse down. Mouse up starts an item's rename timer only
        /// while this one is not running.
        /// </summary>
        private DispatcherTimer mItemTextEditTimer = new DispatcherTimer();
        /// <summary>
        /// Item under the pointer at the last mouse down. Mouse up acts on this item, not on the
        /// item under the release point.
        /// </summary>
        private CUITVItem mMouseDownTVItem;
        /// <summary>
        /// True while the selection holds only the placeholder set by SetDefaultSelection. The next
        /// mouse down discards that placeholder.
        /// </summary>
        private bool bDefaultSelectionActivated;
        private bool mSuppressAfterSelectEvent;
        /// <summary>
        /// Exposes the multi-selection. The setter keeps only a SelectedItemCollection and stores
        /// null for anything else.
        /// </summary>
        internal ICollection SelectedItems
        {
            get 
            {
                return mSelectedItems;
            }
            private set 
            {
                mSelectedItems = value as SelectedItemCollection;
            }
        }
        /// <summary>
        /// First root item. In the file modes this is the MainCUIFileTVItem.
        /// </summary>
        internal CUITVItem FirstItem
        {
            get
            {
                return Items?.Count > 0 ? Items[0] as CUITVItem : null;
            }
        }

        /// <summary>
        /// Hides FrameworkElement.Parent. Returns the nearest UserControl ancestor found by
        /// ObbeVoUtil.FindVisualParent, or null if the lookup throws. The selection and drag code
        /// check its type to notify the hosting control or to block drags.
        /// </summary>
        internal UserControl Parent
        {
            get
            {
                try
                {
                    return ObbeVoUtil.FindVisualParent<UserControl>(this);
                }
                catch
                {
                }
                return null;
            }
        }

        public MultiSelectTreeView()
            : base()
        {
            // The collection must exist before any input handler runs, because several methods use
            // mSelectedItems without a null check.
            mSelectedItems = new SelectedItemCollection();
        }

        /// <summary>
        /// Builds the tree for the given mode and shows a wait cursor meanwhile. In Workspace mode
        /// custSection is ignored and the section is read from workspace. A value outside the enum
        /// falls back to AllFiles.
        /// </summary>
        internal void init(CustomizationSection custSection, TreeViewMode mode = TreeViewMode.AllFiles, Workspace workspace = null)
        {
            Mouse.SetCursor(System.Windows.Input.Cursors.Wait);
            Mode = mode;
            switch (mode)
            {
                case TreeViewMode.AllFiles:
                    setAsAllFilesMode(custSection);
                    break;
                case TreeViewMode.MainFile:
                    setAsMainFileMode(custSection);
                    break;
                case TreeViewMode.PartialFile:
                    setAsPartialFileMode(custSection);
                    break;
                case TreeViewMode.Workspace:
                    setAsWorkspaceMode(workspace);
                    break;
                default:
                    setAsAllFilesMode(custSection);
                    break;
            }
            Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
        }

        /// <summary>
        /// Clears the tree and the selection, then fills one MainCUIFileTVItem in a fixed order:
        /// workspaces, workspace-related groups, unrelated groups, partial files. The root is added
        /// to Items before it is expanded. With showPartialFile false, partial files are listed but
        /// their contents are not built.
        /// </summary>
        private void setAsAllFilesMode(CustomizationSection custSection, bool showPartialFile = true)
        {
            this.Clear();
            MainCUIFileTVItem mainTVItem = new MainCUIFileTVItem(custSection);
            this.initWorkspacesTVItem(mainTVItem.Items, custSection);
            this.initWorkspaceRelatedTVItems(mainTVItem.Items, custSection);
            this.initWorkspaceUnrelatedTVItems(mainTVItem.Items, custSection);
            this.initAllPartialCUIFilesTVItem(mainTVItem.Items, custSection, showPartialFile);
            this.Items.Add(mainTVItem);
            mainTVItem.IsExpanded = true;
        }

        private void setAsMainFileMode(CustomizationSection custSection)
        {
            // Same tree as AllFiles, except each partial file appears as a bare node.
            setAsAllFilesMode(custSection, false);
        }

        /// <summary>
        /// Adds a main-file root holding only the workspace-related and unrelated groups, with no
        /// Workspaces node and no partial-file list. Unlike the other builders it does not call
        /// Clear first, so existing roots and the current selection remain.
        /// </summary>
        public void setAsPartialFileMode(CustomizationSection custSection)
        {
            MainCUIFileTVItem mainTVItem = new MainCUIFileTVItem(custSection);
            this.Items.Add(mainTVItem);
            this.initWorkspaceRelatedTVItems(mainTVItem.Items, custSection);
            this.initWorkspaceUnrelatedTVItems(mainTVItem.Items, custSection);
            Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
            mainTVItem.IsExpanded = true;
        }

        /// <summary>
        /// Shows one workspace as the root. A null workspace, or one without a section, leaves the
        /// tree as it was, without clearing it.
        /// </summary>
        private void setAsWorkspaceMode(Workspace workspace)
        {
            if (workspace?.CustomizationSection == null) return;
            this.Clear();

            WorkspaceTVItem workspaceTVItem = new WorkspaceTVItem(workspace, workspace.CustomizationSection);
            this.Items.Add(workspaceTVItem);
            workspaceTVItem.updateActiveLabel();
            workspaceTVItem.initChildItems();
            workspaceTVItem.IsExpanded = true;
        }

        /// <summary>
        /// Adds a Workspaces node with one child per non-null workspace, each labelled through
        /// updateActiveLabel. Adds nothing when the section or its workspace list is null.
        /// </summary>
        private void initWorkspacesTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            if (custSection?.Workspaces != null)
            {
                WorkspacesTVItem workspacesTVItem = new WorkspacesTVItem(custSection.Workspaces, custSection);
                itemCollection.Add(workspacesTVItem);
                foreach (Workspace ws in custSection.Workspaces)
                {
                    if (ws != null)
                    {
                        WorkspaceTVItem workspaceTVItem = new WorkspaceTVItem(ws, custSection);
                        workspacesTVItem.Items.Add(workspaceTVItem);
                        workspaceTVItem.updateActiveLabel();
                    }
                }
                workspacesTVItem.IsExpanded = true;
            }
        }

        /// <summary>
        /// Adds the quick access toolbar, ribbon, toolbar and menu groups, in that order. Each
        /// group is skipped when its MenuGroup collection is null.
        /// </summary>
        private void initWorkspaceRelatedTVItems(ItemCollection itemCollection, CustomizationSection custSection)
        {
            if (custSection == null || itemCollection == null) return;

            this.initQuickAccessToolbarTVItem(itemCollection, custSection);
            this.initRibbonTVItem(itemCollection, custSection);
            this.initToolbarsTVItem(itemCollection, custSection);
            this.initMenusTVItem(itemCollection, custSection);
        }

        /// <summary>
        /// Adds the groups not tied to workspaces in a fixed order. The quick-property node is
        /// added whenever this method gets past its checks. Every other group is skipped when its
        /// source in MenuGroup is missing.
        /// </summary>
        private void initWorkspaceUnrelatedTVItems(ItemCollection itemCollection, CustomizationSection custSection)
        {
            if (custSection == null || itemCollection == null) return;
            this.initQuickPropertiesTVItem(itemCollection, custSection);
            this.initShortcutMenusTVItem(itemCollection, custSection);
            this.initKeyboardShorcutsTVItem(itemCollection, custSection);
            this.initDoubleClickActionsTVItem(itemCollection, custSection);
            this.initMouseButtonsTVItem(itemCollection, custSection);
            this.initLispFilesTVItem(itemCollection, custSection);
            this.initScreenMenusTVItem(itemCollection, custSection);
            this.initPanelsTVItem(itemCollection, custSection);
            this.initLegacyTVItem(itemCollection, custSection);
        }

        /// <summary>
        /// Each group builder follows the same pattern: read the collection through
        /// null-conditional access, add the group node to the target collection, then let the node
        /// build its own children with initChildItems.
        /// </summary>
        private void initQuickAccessToolbarTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            QuickAccessToolbarCollection qatTbs = custSection?.MenuGroup?.QuickAccessToolbars;
            if (qatTbs != null && itemCollection != null)
            {
                QATToolbarsTVItem qatTVItem = new QATToolbarsTVItem(qatTbs, custSection);
                itemCollection.Add(qatTVItem);
                qatTVItem.initChildItems();
            }
        }

        private void initRibbonTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            RootRibbon ribbonRoot = custSection?.MenuGroup?.RibbonRoot;
            if (ribbonRoot != null && itemCollection != null)
            {
                RootRibbonTVItem ribbonTVItem = new RootRibbonTVItem(custSection);
                itemCollection.Add(ribbonTVItem);
                ribbonTVItem.initChildItems();
            }
        }

        private void initToolbarsTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            ToolbarCollection tbCol = custSection?.MenuGroup?.Toolbars;
            if (tbCol != null && itemCollection != null)
            {
                ToolbarsTVItem tbTVItem = new ToolbarsTVItem(tbCol, custSection);
                itemCollection.Add(tbTVItem);
                tbTVItem.initChildItems();
            }
        }

        private void initMenusTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            PopMenuCollection menuCol = custSection?.MenuGroup?.PopMenus;
            if (menuCol != null && itemCollection != null)
            {
                MenusTVItem menuTVItem = new MenusTVItem(menuCol, custSection);
                itemCollection.Add(menuTVItem);
                menuTVItem.initChildItems();
            }
        }

        private void initQuickPropertiesTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            // Added even when the section has no MenuGroup. The label key is passed to the node
            // unchanged.
            QuickPropertyTVItem qpTVItem = new QuickPropertyTVItem(custSection, TreeViewItemType.QuickProperty, "ID_MENU0034");
            itemCollection.Add(qpTVItem);
        }

        private void initShortcutMenusTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            PopMenuCollection menuCol = custSection?.MenuGroup?.PopMenus;
            if (menuCol != null && itemCollection != null)
            {
                ShortcutMenusTVItem scMenusTVItem = new ShortcutMenusTVItem(menuCol, custSection);
                itemCollection.Add(scMenusTVItem);
                scMenusTVItem.initChildItems();
            }
        }

        private void initKeyboardShorcutsTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            AcceleratorCollection shortCutCol = custSection?.MenuGroup?.Accelerators;
            if (shortCutCol != null && itemCollection != null)
            {
                KeyboardShortCutsTVItem skTVItem = new KeyboardShortCutsTVItem(shortCutCol, custSection);
                itemCollection.Add(skTVItem);
                skTVItem.initChildItems();
            }
        }

        private void initDoubleClickActionsTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            DoubleClickCollection dcCol = custSection?.MenuGroup?.DoubleClickActions;
            if (dcCol != null && itemCollection != null)
            {
                DoubleClickActionsTVItem dcTVItem = new DoubleClickActionsTVItem(dcCol, custSection);
                itemCollection.Add(dcTVItem);
                dcTVItem.initChildItems();
            }
        }

        /// <summary>
        /// Builds four numbered click groups, 1 to 4, labelled as plain, Shift, Ctrl and Ctrl+Shift
        /// click. It then adds one node per custom group, labelled with that group's first alias.
        /// Custom groups without aliases are skipped, and initMouseButtonGroupTVItem skips any
        /// numbered group that GetGroupByNumber returns as null.
        /// </summary>
        private void initMouseButtonsTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            ButtonGroupCollection buttonGroupCol = custSection?.MenuGroup?.MouseButtons;
            if (buttonGroupCol != null && itemCollection != null)
            {
                MouseButtonsTVItem mouseBtnsTVItem = new MouseButtonsTVItem(buttonGroupCol, custSection);
                itemCollection.Add(mouseBtnsTVItem);
                ButtonGroup btGroup = buttonGroupCol.GetGroupByNumber(1);
                initMouseButtonGroupTVItem(mouseBtnsTVItem, LocalResources.GetString("IDS_CLICK"), btGroup, custSection);
                btGroup = buttonGroupCol.GetGroupByNumber(2);
                initMouseButtonGroupTVItem(mouseBtnsTVItem, "Shift+" + LocalResources.GetString("IDS_CLICK"), btGroup, custSection);
                btGroup = buttonGroupCol.GetGroupByNumber(3);
                initMouseButtonGroupTVItem(mouseBtnsTVItem, "Ctrl+" + LocalResources.GetString("IDS_CLICK"), btGroup, custSection);
                btGroup = buttonGroupCol.GetGroupByNumber(4);
                initMouseButtonGroupTVItem(mouseBtnsTVItem, "Ctrl+Shift+" + LocalResources.GetString("IDS_CLICK"), btGroup, custSection);
                ArrayList customGrps = buttonGroupCol.GetCustomGroups();
                foreach (ButtonGroup g in customGrps)
                {
                    if (g?.Aliases?.Count > 0)
                    {
                        this.initMouseButtonGroupTVItem(mouseBtnsTVItem, g.Aliases[0], g, custSection);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a MouseClickTVItem under parent and builds its children. Does nothing when parent
        /// has no Items or the group is null.
        /// </summary>
        private void initMouseButtonGroupTVItem(CUITVItem parent, string label, ButtonGroup buttonGroup, CustomizationSection custSection)
        {
            if (parent?.Items != null && buttonGroup != null)
            {
                MouseClickTVItem clickTVItem = new MouseClickTVItem(buttonGroup, label, custSection);
                parent.Items.Add(clickTVItem);
                clickTVItem.initChildItems();
            }
        }

        private void initLispFilesTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            LspFileCollection lspFilesCol = custSection?.MenuGroup?.LspFiles;
            if (lspFilesCol != null && custSection != null)
            {
                LispFilesTVItem lspTVItem = new LispFilesTVItem(lspFilesCol, custSection);
                itemCollection.Add(lspTVItem);
                lspTVItem.initChildItems();
            }
        }

        private void initScreenMenusTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            ScreenMenuCollection screenMenusCol = custSection?.MenuGroup?.ScreenMenus;
            if (screenMenusCol != null && itemCollection != null)
            {
                ScreenMenusTVItem screenMenusTVItem = new ScreenMenusTVItem(screenMenusCol, custSection);
                itemCollection.Add(screenMenusTVItem);
                screenMenusTVItem.initChildItems();
            }
        }

        private void initPanelsTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            PanelCollection panelsCol = custSection?.MenuGroup?.DashboardPanelSet?.Panels;
            if (panelsCol != null && itemCollection != null)
            {
                PanelsTVItem panelsTVItem = new PanelsTVItem(panelsCol, custSection);
                itemCollection.Add(panelsTVItem);
                panelsTVItem.initChildItems();
            }
        }

        private void initLegacyTVItem(ItemCollection itemCollection, CustomizationSection custSection)
        {
            if (custSection?.MenuGroup != null && itemCollection != null)
            {
                LegacyTVItem legacyTVItem = new LegacyTVItem(custSection);
                itemCollection.Add(legacyTVItem);
                legacyTVItem.initChildItems();
            }
        }

        /// <summary>
        /// Adds the partial-files node even when the section lists no partial files, in which case
        /// the node stays empty. For each listed file name, a loaded document produces a full
        /// PartialCUIFileTVItem built from that document's own section. A name with no loaded
        /// document produces an unresolved placeholder.
        /// </summary>
        private void initAllPartialCUIFilesTVItem(ItemCollection itemCollection, CustomizationSection custSection, bool showDetails)
        {
            if (itemCollection == null) return;
            PartialCUIFilesTVItem pCuiFilesTVItem = new PartialCUIFilesTVItem(custSection);
            itemCollection.Add(pCuiFilesTVItem);
            PartialCuiFileCollection pCuiCol = custSection.PartialCuiFiles;
            if (pCuiCol == null) return;

            foreach (string fn in pCuiCol)
            {
                Document doc = Document.GetPartialDocument(fn);

                if (doc != null)
                {
                    this.initAsPartialCUITVItem(pCuiFilesTVItem, fn, doc.CUIFile, showDetails);
                }
                else
                {
                    this.initAsUnresolvedCUITVItem(pCuiFilesTVItem, fn, custSection);
                }
            }
        }

        /// <summary>
        /// Builds a partial file's node. With showDetails, its groups come from the partial file's
        /// own section, not the main one. Without it, the node gets no children here.
        /// </summary>
        private void initAsPartialCUITVItem(CUITVItem parent, string fname, CustomizationSection custSection, bool showDetails)
        {
            PartialCUIFileTVItem partialCuiTVItem = new PartialCUIFileTVItem(fname, custSection);
            parent.Items.Add(partialCuiTVItem);
            if (showDetails)
            {
                this.initWorkspaceRelatedTVItems(partialCuiTVItem.Items, custSection);
                this.initWorkspaceUnrelatedTVItems(partialCuiTVItem.Items, custSection);
            }
        }

        /// <summary>
        /// Represents a file that could not be loaded. A placeholder section carries the path, a
        /// label, and the main section as ParentCUI.
        /// </summary>
        private void initAsUnresolvedCUITVItem(CUITVItem parent, string pathname, CustomizationSection custSection)
        {
            // The label is the bare file name, upper-cased, with spaces replaced by underscores.
            // For example, "my menus.cuix" becomes "MY MENUS" and then "MY_MENUS".
            string label = System.IO.Path.GetFileNameWithoutExtension(pathname).ToUpper();
            label = label.Replace(' ', '_');
            CustomizationSection unresolvedCui = new CustomizationSection();
            unresolvedCui.CUIFileName = pathname;
            unresolvedCui.MenuGroupName = label;
            unresolvedCui.ParentCUI = custSection;
            UnresolvedCUIFileTVItem unresolvedCuiTVItem = new UnresolvedCUIFileTVItem(unresolvedCui);
            parent.Items.Add(unresolvedCuiTVItem);
        }

        /// <summary>
        /// Clearing through SelectedItemCollection also resets IsInSelectedItems and IsSelected on
        /// the items that were selected.
        /// </summary>
        public void Clear()
        {
            this.Items.Clear();
            mSelectedItems.Clear();
        }

        /// <summary>
        /// When nothing is selected yet, puts the first root into the multi-selection without
        /// selecting it in the base TreeView. The flag makes the next mouse down discard this
        /// placeholder before handling the click.
        /// </summary>
        public void SetDefaultSelection()
        {
            if (mSelectedItems.Count == 0 && this.Items.Count > 0)
            {
                mSelectedItems.Add(this.Items[0]);
                bDefaultSelectionActivated = true;
            }
        }

        /// <summary>
        /// Returns the text the paste-conflict dialog shows for a container item, or an empty
        /// string for other types. Tests run in order and the first match wins, so a type derived
        /// from another listed type must stay above it.
        /// </summary>
        internal string getConflictMessage(object o)
        {
            if (o is ShortcutMenuTVItem) return LocalResources.GetString("IDS_ContainQuickMenu");
            else if (o is ScreenMenuTVItem) return LocalResources.GetString("IDS_ContainScreenMenu");
            else if (o is ImageMenuTVItem) return LocalResources.GetString("IDS_ContainImageMenu");
            else if (o is MenuTVItem) return LocalResources.GetString("IDS_ContainPopupMenu");
            else if (o is ToolbarTVItem) return LocalResources.GetString("IDS_ContainToolbar");
            else if (o is WorkspaceTVItem) return LocalResources.GetString("IDS_ContainWorkspace");
            else if (o is PanelTVItem) return LocalResources.GetString("IDS_ContainPanel");
            else if (o is RibbonPanelSourceTVItem) return LocalResources.GetString("IDS_ContainRibbonPanel");
            else if (o is QATToolbarTVItem) return LocalResources.GetString("IDS_ContainQaccessToolbar");
            else if (o is TemporaryOverrideTVItem) return LocalResources.GetString("IDS_ContainReplaceKey");
            else return string.Empty;
        }

        /// <summary>
        /// Returns a readable element kind for messages; the alias-conflict alert uses it. The
        /// first matching test wins, and unknown types give an empty string. Some kinds come from
        /// LocalResources and some are fixed text.
        /// </summary>
        internal string getElementName(object o)
        {
            if (o is ShortcutMenuTVItem) return LocalResources.GetString("ID_INFO3655");
            if (o is WorkspaceTVItem) return LocalResources.GetString("ID_INFO3005");
            if (o is WSDockableWindowTVItem) return LocalResources.GetString("ID_WSNode4");
            if (o is ShortcutKeyTVItem) return LocalResources.GetString("IDPC_SHORTCUT_NAME");
            if (o is TemporaryOverrideTVItem) return LocalResources.GetString("IDS_TEMP_OVERRIDE");
            if (o is MouseClickTVItem || o is TabletClickTVItem) 
                return LocalResources.GetString("IDS_ClickNode");
            if (o is MouseButtonTVItem || o is TabletButtonTVItem) 
                return LocalResources.GetString("IDS_ButtonNode");
            if (o is TabletMenuTVItem) return "Tablet menu";
            if (o is TabletMenuRowTVItem) return "Tablet row";
            if (o is TabletMenuColumnTVItem) return "Tablet column";
            if (o is ScreenMenuTVItem) return "Screen menu";
            if (o is ScreenMenuLineTVItem) return "Screen menu line";
            if (o is ImageMenuTVItem) return "Image menu";
            if (o is ImageSlideTVItem) return "Image slide";
            if (o is PartialCUIFileTVItem) return LocalResources.GetString("ID_INFO3587");
            if (o is LispFileTVItem) return LocalResources.GetString("ID_INFO3733");
            if (o is ToolbarTVItem || o is WSToolbarTVItem) return LocalResources.GetString("ID_INFO3729");
            else if (o is ToolbarItemTVItem || o is ToolbarControlTVItem || o is ToolbarFlyoutTVItem || o is ToolbarItemSeparatorTVItem) return LocalResources.GetString("IDS_ToolbarButton");
            else if (o is MenuTVItem || o is WSMenuTVItem) return LocalResources.GetString("IDS_PopupMenu");
            else if (o is MenuItemTVItem || o is SubMenuTVItem || o is MenuItemSeparatorTVItem) return LocalResources.GetString("IDS_PopupMenuItems");
            else if (o is PanelTVItem) return LocalResources.GetString("IDS_PanelOption");
            else if (o is RibbonPanelSourceTVItem) return LocalResources.GetString("ID_INFO3723");
            else if (o is QATToolbarTVItem) return LocalResources.GetString("ID_INFO4001");
            else return string.Empty;
        }

        /// <summary>
        /// Runs shortcuts against one target item: the base TreeView selection, or, when that is
        /// not a CUITVItem, the last item added to the multi-selection. Each command runs only if
        /// the item allows it. With a null item, the nullable check compares false.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (mSelectedItems == null || e == null)
            {
                base.OnKeyDown(e);
                return;
            }
            CUITVItem selItem = base.SelectedItem as CUITVItem;
            if (selItem == null && mSelectedItems.Count > 0)
                selItem = mSelectedItems[mSelectedItems.Count - 1];
            // Modifier tests use equality, so Ctrl+Shift+A does not match Ctrl+A. Only Ctrl+A and
            // Escape mark the event handled; the other keys still reach the base TreeView.
            if (Key.A == e.Key && ModifierKeys.Control == Keyboard.Modifiers)
            {
                SelectAllBrotherItems(); e.Handled = true;
            }
            else if (Key.C == e.Key && ModifierKeys.Control == Keyboard.Modifiers)
            {
                if (true == (bool?)selItem?.IsCopyAllowed())
                    selItem.commandCopy(null, null);
            }
            else if (Key.D == e.Key && ModifierKeys.Control == Keyboard.Modifiers)
            {
                if (true == (bool?)selItem?.IsDuplicateAllowed())
                    selItem.commandDuplicate(null, null);
            }
            else if (Key.V == e.Key && ModifierKeys.Control == Keyboard.Modifiers)
            {
                if (true == (bool?)selItem?.IsPasteAllowed())
                    selItem.commandPaste(null, null);
            }
            else if (Key.Delete == e.Key)
            {
                // The flags decide how removal runs. Menu containers remove whole subtrees. Menu,
                // toolbar and panel items and Lisp files are removed without the confirmation
                // prompt. Everything else asks first. RemoveSelectedTVItems checks removability of
                // every selected item again.
                if (true == (bool?)selItem?.IsRemoveable())
                {
                    if (selItem is MenuTVItem || selItem is MenusTVItem || selItem is SubMenuTVItem)
                    {
                        RemoveSelectedTVItems(true, false);
                    }
                    else if (selItem is MenuItemTVItem || selItem is ToolbarItemTVItem || selItem is PanelItemTVItem || selItem is LispFileTVItem)
                    {
                        RemoveSelectedTVItems(false, true);
                    }
                    else
                    {
                        RemoveSelectedTVItems(false, false);
                    }
                }
            }
            else if (Key.F2 == e.Key && 1 == mSelectedItems.Count)
            {
                // F2 renames only when exactly one item is selected.
                if (true == (bool?)selItem?.IsRenameable())
                    selItem.commandRename(null, null);
            }
            else if (Key.Escape == e.Key)
            {
                // Escape reduces a multi-selection to the item the base TreeView has selected.
                // With no such item, the selection ends empty.
                object treeSelItem = base.SelectedItem;
                ClearSelectedItems();
                if (treeSelItem != null)
                {
                    mSelectedItems.Add(treeSelItem);
                    bDefaultSelectionActivated = false;
                }
                e.Handled = true;
            }
            // Any key press cancels a pending click-to-rename timer.
            if (true == mItemTextEditTimer?.IsEnabled)
                mItemTextEditTimer.Stop();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Adds every sibling of the first selected item to the selection, or every root when that
        /// item has no parent. IsSameKindTVItem compares parents, so each sibling passes. Nothing
        /// happens with an empty selection.
        /// </summary>
        private void SelectAllBrotherItems()
        {
            if (0 == mSelectedItems?.Count) return;
            CUITVItem item = mSelectedItems[0];
            ItemCollection brothers = item.Parent != null ? item.Parent.Items : this.Items;
            foreach (CUITVItem i in brothers)
            {
                if (IsSameKindTVItem(item, i))
                {
                    mSelectedItems.Add(i); bDefaultSelectionActivated = false;
                }
            }
        }

        /// <summary>
        /// Items count as the same kind when they share a parent. Two roots both have a null
        /// parent, so they match.
        /// </summary>
        private bool IsSameKindTVItem(CUITVItem item1, CUITVItem item2)
        {
            return item1?.Parent == item2?.Parent;
        }

        /// <summary>
        /// Returns a copy of the selection sorted by Index, so drag payloads follow tree position
        /// rather than click order. The live collection is not reordered.
        /// </summary>
        public ICollection GetOrderedSelection()
        {
            ArrayList arrayList = new ArrayList(mSelectedItems);
            arrayList.Sort(new TVItemComparer());
            return arrayList;
        }

        /// <summary>
        /// Duplicates items into their own parent with Middle placement and same-file rules. The
        /// first item decides the parent. For a mouse or tablet button, that parent is also passed
        /// as the target item.
        /// </summary>
        internal void duplicateTreeViewItem(ArrayList itemsDuplicated)
        {
            if (itemsDuplicated != null && itemsDuplicated.Count > 0)
            {
                CurrentItemOverMode = TVItemOverMode.Middle;
                CUITVItem item = itemsDuplicated[0] as CUITVItem;
                CUITVItem parentItem = item.Parent;
                if (item is MouseButtonTVItem || item is TabletButtonTVItem)
                {
                    item = parentItem;
                }
                if (parentItem != null)
                {
                    cloneTreeViewItems(parentItem, item, itemsDuplicated, true);
                }
            }
        }

        /// <summary>
        /// Shared clone path for paste, duplicate and cross-parent drops. Items land in parentItem
        /// relative to mouseOverTVItem, according to CurrentItemOverMode. Within one file, macros
        /// are reused and container name clashes are renamed. Across files, macros are created and
        /// a clash raises DuplicateContainerException, which leads to the conflict dialog.
        /// Afterwards the parent is rebuilt and the new items are selected.
        /// </summary>
        private void cloneTreeViewItems(CUITVItem parentItem, CUITVItem mouseOverTVItem, ICollection items, bool sameCUI)
        {
            MacroCloneAction macroAction = sameCUI ? MacroCloneAction.UseExist : MacroCloneAction.Create;
            ContainerCloneAction cntAction = sameCUI ? ContainerCloneAction.Rename : ContainerCloneAction.ThrowException;

            bool containerCIParentIsSelected = false;
            
            ArrayList itemsWillCopy = new ArrayList();
            itemsWillCopy.AddRange(items);
            // In Bottom mode each item is inserted right after the target, so the list is reversed
            // to keep its order. Copying A, B, C after X gives X,C, then X,B,C, then X,A,B,C.
            if (CurrentItemOverMode == TVItemOverMode.Bottom)
                itemsWillCopy.Reverse();

            // Finds the destination collection: the parent's Tag if it is a collection, otherwise
            // the container collection of a container Tag. Panels, submenus, flyouts and workspace
            // quick access toolbars supply the collection behind the item instead. It may stay
            // null.
            ICollection destCantainer = parentItem.Tag as ICollection;
            if (destCantainer == null && parentItem.Tag is ICustomizationContainer)
                destCantainer = (parentItem.Tag as ICustomizationContainer).ContainerCollection;
            if (destCantainer == null)
            {
                PanelTVItem pnlTVItem = parentItem as PanelTVItem;
                SubMenuTVItem subMenuTVItem = parentItem as SubMenuTVItem;
                ToolbarFlyoutTVItem tfTVItem = parentItem as ToolbarFlyoutTVItem;
                PanelFlyoutTVItem pfTVItem = parentItem as PanelFlyoutTVItem;
                WSQuickAccessToolbarTVItem wsQatTVItem = parentItem as WSQuickAccessToolbarTVItem;
                if (pnlTVItem != null)
                {
                    // A panel receives items into the row under the pointer, or into its upper
                    // tool panel when the target is not a row.
                    PanelRowTVItem pnlRowTVItem = mouseOverTVItem as PanelRowTVItem;
                    destCantainer = (pnlRowTVItem == null) ? pnlTVItem.Panel.UpperToolPanel.ToolbarItems : pnlRowTVItem.ToolPanel.ToolbarItems;
                }
                if (subMenuTVItem != null)
                    destCantainer = subMenuTVItem.PopMenu.PopMenuItems;

                if (tfTVItem != null)
                    destCantainer = tfTVItem.Toolbar.ToolbarItems;

                if (pfTVItem != null)
                    destCantainer = pfTVItem.ToolPanel.ToolbarItems;

                if (wsQatTVItem != null)
                {
                    QuickAccessToolbar qat = wsQatTVItem.GetQATToolbar();
                    if (qat != null)
                        destCantainer = qat.RibbonItems;
                }
            }

            // Before any change, the whole operation is abandoned if a source container's own
            // collection is the destination. A tool panel passes this check unless the source item
            // or the parent is a panel flyout.
            foreach (CUITVItem item in itemsWillCopy)
            {
                ICustomizationContainer sourceCntr = item.Tag as ICustomizationContainer;
                SubMenuTVItem subMenuTVItem = item as SubMenuTVItem;
                ToolbarFlyoutTVItem tfTVItem = item as ToolbarFlyoutTVItem;
                PanelFlyoutTVItem pfTVItem = item as PanelFlyoutTVItem;
                if (subMenuTVItem != null) sourceCntr = subMenuTVItem.PopMenu;
                if (tfTVItem != null) sourceCntr = tfTVItem.Toolbar;
                if (pfTVItem != null) sourceCntr = pfTVItem.ToolPanel;

                if (sourceCntr != null && sourceCntr.ContainerCollection == destCantainer)
                {
                    if (sourceCntr is ToolPanel && pfTVItem == null && !(parentItem is PanelFlyoutTVItem))
                    {
                        continue;
                    }
                    else
                    {
                        return; 
                    }
                }
            }
            ArrayList addedItems = new ArrayList();

            foreach (CUITVItem item in itemsWillCopy)
            {
                if (item != null)
                {
                    if (item is PanelRowTVItem && parentItem is PanelTVItem)
                    {
                        containerCIParentIsSelected = true;
                    }

                    // Each item gets its own retry loop. OnCloneItem may change the actions
                    // through ref, and any change is copied into macroAction and cntAction so that
                    // later items start from it.
                    var currentMacroAction = macroAction;
                    var currentCntAction = cntAction;
                    while (true)
                    {
                        try
                        {
                            MacroCloneAction prevMacroAction = currentMacroAction;
                            ContainerCloneAction prevCntAction = currentCntAction;
                            parentItem.loadSubTVItems();
                            object added = parentItem.OnCloneItem(item, mouseOverTVItem, CurrentItemOverMode, ref currentMacroAction, ref currentCntAction);
                            if (currentMacroAction != prevMacroAction)
                                macroAction = currentMacroAction;
                            if (currentCntAction != prevCntAction)
                                cntAction = currentCntAction;
                            // Records what was added, for reselection. When OnCloneItem returns
                            // null and the target has a Tag, that Tag is recorded instead.
                            if (added != null)
                            {
                                if (!addedItems.Contains(added)) addedItems.Add(added);
                            }
                            else if (mouseOverTVItem?.Tag != null)
                            {
                                if (!addedItems.Contains(added)) addedItems.Add(mouseOverTVItem.Tag);
                            }
                            break;
                        }
                        catch (DuplicateContainerException ex)
                        {
                            mouseOverTVItem?.InvalidateVisual();
                            // An alias conflict cannot be resolved by renaming, so it is shown as
                            // an alert and the rest of the paste is abandoned.
                            if (ex.IsAliasConflict)
                            {
                                string err = LocalResources.GetString("IDS_ContainSameAlias");
                                string msg = string.Format(err, getElementName(item), ex.ConflictingAliasName, item.Header?.ToString());
                                MainWindow.ShowAlert(msg);
                                if (mouseOverTVItem != null)
                                {
                                    mouseOverTVItem.IsInSelectedItems = true;
                                    mouseOverTVItem.IsInSelectedItems = false;
                                }
                                return;
                            }

                            // For other conflicts the user chooses. Cancel abandons the rest.
                            // Rename or Replace retries only this item with that action. The All
                            // answers also apply the action to every later item. The while loop
                            // then repeats OnCloneItem with the new action.
                            PasteConflictAlertWindow.DialogResult confirm = PasteConflictAlertWindow.ShowDialog(item.Header?.ToString(), getConflictMessage(item));
                            switch (confirm)
                            {
                                case PasteConflictAlertWindow.DialogResult.Cancel:
                                    {
                                        if (mouseOverTVItem != null)
                                        {
                                            mouseOverTVItem.IsInSelectedItems = true;
                                            mouseOverTVItem.IsInSelectedItems = false;
                                        }
                                        return;
                                    }
                                case PasteConflictAlertWindow.DialogResult.Rename:
                                    {
                                        currentCntAction = ContainerCloneAction.Rename;
                                        break;
                                    }
                                case PasteConflictAlertWindow.DialogResult.RenameAll:
                                    {
                                        currentCntAction = ContainerCloneAction.Rename;
                                        cntAction = ContainerCloneAction.Rename;
                                        break;
                                    }
                                case PasteConflictAlertWindow.DialogResult.Replace:
                                    {
                                        currentCntAction = ContainerCloneAction.Replace;
                                        break;
                                    }
                                case PasteConflictAlertWindow.DialogResult.ReplaceAll:
                                    {
                                        currentCntAction = ContainerCloneAction.Replace;
                                        cntAction = ContainerCloneAction.Replace;
                                        break;
                                    }
                            }
                        }
                        catch (Exception)
                        {
                            // Any other failure skips this item, and the loop moves on to the next
                            // one.
                            break;
                        }
                    }
                }
            }

            // Runs only when something was added. The selection is cleared, the parent's children
            // are rebuilt and the parent is expanded, then the added objects are mapped back to
            // tree items.
            if (addedItems.Count > 0)
            {
                this.ClearSelectedItems();
                parentItem.reInitChildItems();
                if (!parentItem.IsExpanded)
                {
                    parentItem.IsExpanded = true;
                }

                ArrayList newAdded = new ArrayList();
                CUITVItem foundItem = null;
                {
                    foreach (object added in addedItems)
                    {
                        // OnCloneItem can return either a tree item or a model object; both are
                        // reduced to a Tag for the search under parentItem.
                        object addTag = (added as CUITVItem)?.Tag ?? added;
                        // Ribbon split-button commands, dialog-box launchers, and mouse buttons
                        // pasted into a mouse button are selected exactly as returned. The loop
                        // stops at the first such item.
                        if (added is RibbonSplitButtonCommandTVItem || added is RibbonDialogBoxLauncherTVItem || (parentItem is MouseButtonTVItem && added is MouseButtonTVItem))
                        {
                            newAdded.Add(added);
                            foundItem = added as CUITVItem;
                            break;
                        }

                        foundItem = FindTreeViewItemByTag(addTag, parentItem.Items);
                        if (foundItem != null)
                        {
                            // Once any panel row has been cloned into a panel, each found item is
                            // replaced by its parent.
                            foundItem = containerCIParentIsSelected ? foundItem.Parent : foundItem;
                            newAdded.Add(foundItem);
                        }
                    }
                }
                SelectItems(newAdded);
            }
        }

        internal void ClearSelectedItems()
        {
            mSelectedItems?.Clear();
        }

        internal void AddSelectItem(CUITVItem treeViewItem)
        {
            if (mSelectedItems == null) return;
            mSelectedItems.Add(treeViewItem);
        }

        internal void SelectItem(CUITVItem treeViewItem)
        {
            this.ClearSelectedItems();
            this.AddSelectItem(treeViewItem);
        }

        /// <summary>
        /// Keeps the multi-selection in step with the base selection. A pending
        /// HasObjectTypeWithNoProperty flag absorbs one change: the flag is reset and the event is
        /// not passed on.
        /// </summary>
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            if (InvalidSelectedItemChanged == false && true == MainWindow.Instance?.HasObjectTypeWithNoProperty)
            {
                MainWindow.Instance.HasObjectTypeWithNoProperty = false;
                return;
            }
            // A change to no selection is ignored. This covers items being unselected while the
            // list is cleared.
            if (e.OldValue != null && e.NewValue == null)
                return;
            if (IsSelecting)
                return;
            IsSelecting = true;
            try
            {
                OnSelect(e.NewValue as CUITVItem);
            }
            finally
            {
                IsSelecting = false;
            }
            // The base handler raises SelectedItemChanged only after OnSelect has updated the
            // multi-selection.
            base.OnSelectedItemChanged(e);
            e.Handled = true;
        }

        protected void OnSelect(CUITVItem item)
        {
            // A selection made by code (BringSelectedItemsIntoView) keeps the multi-selection.
            if (item == null || InvalidSelectedItemChanged) return;

            // Ctrl and Shift extend the selection only for an item with the same parent as the
            // first selected item; otherwise the click replaces the selection. Because the
            // modifier tests use equality, Ctrl+Shift counts as neither.
            bool control = ((InvalidMultiSelect == false) && (System.Windows.Input.ModifierKeys.Control == Keyboard.Modifiers) && IsSameKindTVItemInSelected(item));
            bool shift = ((InvalidMultiSelect == false) && (System.Windows.Input.ModifierKeys.Shift == Keyboard.Modifiers) && IsSameKindTVItemInSelected(item));
            // Shift selects the range between the clicked item and the last selected one by
            // walking siblings. With the last item at Index 2 and the click at 5, i runs from 3
            // down to 0 and adds items 5, 4, 3 and 2 through PrevItem. The old anchor ends up
            // last, so a further Shift click ranges from it again.
            if (shift && mSelectedItems.Count > 0)
            {
                CUITVItem last = mSelectedItems[mSelectedItems.Count - 1];
                CUITVItem current = item;
                int lastIndex = last.Index;
                int currentIndex = current.Index;
                this.ClearSelectedItems();
                CUITVItem currentItem = current;
                for (int i = Math.Abs(currentIndex - lastIndex); i >= 0; i--)
                {
                    mSelectedItems.Add(currentItem);
                    bDefaultSelectionActivated = false;
                    currentItem = (lastIndex <= currentIndex) ? currentItem.PrevItem : currentItem.NextItem;
                }
            }
            else if (control)
            {
                // Ctrl adds the item. An item that is already selected is not removed here;
                // toggling off happens on mouse up.
                if (!mSelectedItems.Contains(item))
                {
                    mSelectedItems.Add(item);
                    bDefaultSelectionActivated = false;
                }
            }
            else
            {
                this.ClearSelectedItems();
                mSelectedItems.Add(item);
                bDefaultSelectionActivated = false;
            }
            // Clearing the list unselects the item too when it was in it, so it is selected again.
            item.IsSelected = true;
        }

        /// <summary>
        /// Prepares a click. Drops the multi-selection when the selected item's selection is
        /// inactive, records the press point for the drag threshold, discards a default selection,
        /// and, after base handling, remembers the item under the pointer.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (false == SelectedItem?.IsSelectionActive)
                mSelectedItems.Clear();
            mMouseDownPoint = e.GetPosition(this);
            if (bDefaultSelectionActivated)
            {
                ClearSelectedItems(); bDefaultSelectionActivated = false;
            }
            base.OnPreviewMouseDown(e);
            mMouseDownTVItem = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, e.GetPosition(this));
            // A value of 1 means a lone selected item was pressed again. Mouse up treats that as a
            // rename gesture.
            MouseDownItemSelected = this.mSelectedItems.Contains(mMouseDownTVItem) ? this.mSelectedItems.Count : 0;
            if (mItemTextEditTimer.IsEnabled)
                mItemTextEditTimer.Stop();
        }

        Point mMouseDownPoint;
        /// <summary>
        /// Starts a drag once the left button is held on a selected item and the pointer has moved
        /// at least 3 pixels on either axis from the press point. Smaller moves return before any
        /// base handling. Dragging is disabled while a workspace is being customised in a
        /// CustomizeTreeViewControl.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (Parent is CustomizeTreeViewControl && true == MainWindow.Instance?.IsCustomizingWorkspace)
            {
                base.OnMouseMove(e); return;
            }

            var mouseMovePoint = e.GetPosition(this);
            if (Math.Abs(mouseMovePoint.X - mMouseDownPoint.X) < 3 && Math.Abs(mouseMovePoint.Y - mMouseDownPoint.Y) < 3)
            {
                return;
            }
            CUITVItem item = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, e.GetPosition(this));
            if (item != null && item.IsInSelectedItems && MouseButtonState.Pressed == e.LeftButton)
            {
                try
                {
                    if (AllowDrag && mSelectedItems.Count != 0)
                    {
                        if (!mSelectedItems.Contains(item))
                        {
                            mSuppressAfterSelectEvent = true;
                        }
                        CUITVItem itemOfDrag = item;
                        if (itemOfDrag.IsStartDragAllowed())
                        {
                            // DoDragDrop blocks until the drop finishes. The payload is the
                            // selection sorted by Index plus the item the drag started on. The
                            // finally block then resets the drag state whatever the outcome, and
                            // exceptions during the drag are swallowed.
                            if (DragDrop.DoDragDrop(this, new DragDropTVItems(GetOrderedSelection(), item), DragDropEffects.Copy | DragDropEffects.Move) == DragDropEffects.None || mSuppressAfterSelectEvent)
                                mSuppressAfterSelectEvent = false;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    IsDragging = false;
                    DragDropEffects = DragDropEffects.None;
                    DrawInsertionMarker = false;
                }
            }
            base.OnMouseMove(e);
        }

        bool bDoubleClicked = false;
        /// <summary>
        /// Marks a double click so that the following mouse up only stops the item's rename timer.
        /// </summary>
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            bDoubleClicked = true;
            base.OnPreviewMouseDoubleClick(e);
        }
        /// <summary>
        /// Finishes a click on the item recorded at mouse down. Nothing happens if the press was
        /// not on an item.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            if (mMouseDownTVItem == null)
            {
                return;
            }
            if (bDoubleClicked)
            {
                bDoubleClicked = false;
                mMouseDownTVItem.stopTimer();
                return;
            }
            // A right click selects the item and builds its context menu. The menu is kept only
            // when the release is over the item and the menu has entries; otherwise ContextMenu is
            // set to null.
            if (MouseButton.Right == e.ChangedButton)
            {
                CUITVItem item = mMouseDownTVItem;
                if (item != null)
                {
                    item.IsSelected = true;
                    this.ContextMenu = item.generateContextMenu();
                    if (ObbeVoUtil.IsMouseInFrameworkElement(e, item) && this.ContextMenu!=null && this.ContextMenu.Items?.Count > 0 )
                    {
                        return;
                    }
                    else
                    {
                        this.ContextMenu = null;
                    }
                }
                else
                {
                    this.ContextMenu = null;
                }
            }
            else
            {
                bool ctrl = (System.Windows.Input.ModifierKeys.Control == Keyboard.Modifiers && this.IsSameKindTVItemInSelected(mMouseDownTVItem));
                // Click-to-rename needs a plain left click on the label text of the lone selected
                // item, which must already have been selected at press time. The item then starts
                // a 300 ms timer, which a double click or key press stops.
                bool mouseDownOnTextBlock = (e.OriginalSource is TextBlock && MouseButton.Left == e.ChangedButton && ModifierKeys.None == Keyboard.Modifiers && 1 == MouseDownItemSelected && 1 == this.mSelectedItems.Count);
                if (mouseDownOnTextBlock)
                {
                    CUITVItem i = mMouseDownTVItem;
                    if (i.IsRenameable())
                    {
                        if (!mItemTextEditTimer.IsEnabled)
                            i.startDoRenameTimer(300);
                    }
                }
                // Ctrl-click on an already selected item removes it and moves the base selection
                // to the first other selected item. That change reaches OnSelect with Ctrl held,
                // finds the item already listed, and adds nothing. With only that item selected,
                // nothing changes.
                if (ctrl && MouseDownItemSelected > 0 && mSelectedItems != null)
                {
                    int itemsCt = mSelectedItems.Count;
                    for (int i = 0; i < itemsCt; i++)
                    {
                        if (!(mSelectedItems[i] as CUITVItem).Equals(mMouseDownTVItem))
                        {
                            var rnm = mSelectedItems[i];
                            mSelectedItems.Remove(mMouseDownTVItem);
                            rnm.IsSelected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the selection or the base selection is empty, so the first pick is
        /// accepted. Otherwise the item must share a parent with the first selected item.
        /// </summary>
        private bool IsSameKindTVItemInSelected(CUITVItem item)
        {
            if (mSelectedItems.Count <= 0 || base.SelectedItem == null)
            {
                return true;
            }

            return IsSameKindTVItem(item, mSelectedItems[0]);
        }

        internal CUITVItem FindTreeViewItem(string header)
        {
            return FindTreeViewItem(header, this.Items);
        }

        /// <summary>
        /// Searches by header text. It checks every item on a level before descending into each
        /// child in turn. The comparison uses string.Compare's default culture-sensitive,
        /// case-sensitive rules. A null or empty header returns null.
        /// </summary>
        internal static CUITVItem FindTreeViewItem(string header, ItemCollection items)
        {
            if (string.IsNullOrEmpty(header) || items == null)
            {
                return null;
            }

            foreach (CUITVItem item in items)
            {
                if (string.Compare(item?.Header?.ToString(), header) == 0)
                {
                    return item;
                }
            }

            foreach (CUITVItem item in items)
            {
                CUITVItem cuiTVItem = FindTreeViewItem(header, item?.Items);
                if (cuiTVItem != null)
                {
                    return cuiTVItem;
                }
            }

            return null;
        }

        internal CUITVItem FindTreeViewItem(CUITVItem item)
        {
            return this.FindTreeViewItem(item, this.Items);
        }

        /// <summary>
        /// Depth-first search for the same item reference. Returns the item itself when it is found
        /// in this tree, or null otherwise.
        /// </summary>
        internal CUITVItem FindTreeViewItem(CUITVItem item, ItemCollection items)
        {
            if (item == null)
            {
                return null;
            }

            foreach (CUITVItem title in items)
            {
                if (title == item)
                {
                    return title;
                }

                CUITVItem cuiTVItem = this.FindTreeViewItem(item, title.Items);
                if (cuiTVItem != null)
                {
                    return cuiTVItem;
                }
            }

            return null;
        }

        internal CUITVItem FindTreeViewItemByTag(object tag)
        {
            return FindTreeViewItemByTag(tag, this.Items);
        }

        /// <summary>
        /// Depth-first search for the item whose Tag is the same object reference as tag. Used to
        /// map model objects back to tree items after cloning, reordering and command drops.
        /// </summary>
        internal CUITVItem FindTreeViewItemByTag(object tag, ItemCollection items)
        {
            if (tag == null)
            {
                return null;
            }

            foreach (CUITVItem item in items)
            {
                if (item.Tag == tag)
                {
                    return item;
                }

                CUITVItem cuiTVItem = FindTreeViewItemByTag(tag, item.Items);
                if (cuiTVItem != null)
                {
                    return cuiTVItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns at most one item of type T from the main file's direct children, then at most
        /// one from each partial file's direct children, in that order. Files without such a node
        /// add nothing.
        /// </summary>
        internal ArrayList FindFirstLevelSubTVItemByType<T>()
        {
            ArrayList arrayList = new ArrayList();
            CUITVItem result = this.FindTreeViewItemByType<T>(FirstItem?.Items);
            if (result != null)
            {
                arrayList.Add(result);
            }

            CUITVItem cUITVItem = this.FindTreeViewItemByType<PartialCUIFilesTVItem>(FirstItem?.Items);
            if (cUITVItem != null)
            {
                foreach (CUITVItem item in cUITVItem.Items)
                {
                    result = this.FindTreeViewItemByType<T>(item?.Items);
                    if (result != null)
                    {
                        arrayList.Add(result);
                    }
                }
            }

            return arrayList;
        }

        /// <summary>
        /// layers limits the depth: 1, the default, checks only the given items; 2 also checks
        /// their children, and so on. The first match in item order wins.
        /// </summary>
        internal CUITVItem FindTreeViewItemByType<T>(ItemCollection items, int layers = 1)
        {
            if (items == null)
            {
                return null;
            }

            foreach (CUITVItem item in items)
            {
                if (item is T)
                {
                    return item;
                }

                if (layers > 1)
                {
                    CUITVItem result = this.FindTreeViewItemByType<T>(item?.Items, layers - 1);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the selection with the given items, keeping only CUITVItems and skipping
        /// duplicates, then scrolls to the last one. An empty list just clears the selection.
        /// </summary>
        public void SelectItems(ArrayList items)
        {
            ClearSelectedItems();
            if (items.Count > 0)
            {
                mSelectedItems.AddRange(items);
                BringSelectedItemsIntoView();
            }
        }

        /// <summary>
        /// Makes the last selected item the base selection without letting OnSelect rebuild the
        /// multi-selection. It notifies the hosting control itself and scrolls the item into view.
        /// </summary>
        internal void BringSelectedItemsIntoView()
        {
            if (mSelectedItems?.Count <= 0) return;
            var item = mSelectedItems[mSelectedItems.Count - 1];
            if (item == null) return;
            var loaded = item.IsLoaded;
            InvalidSelectedItemChanged = true;
            item.IsSelected = true;
            if (Parent is CustomizeTreeViewControl)
                (Parent as CustomizeTreeViewControl)?.handleTreeViewItemSelected();
            else if (Parent is WorkspaceTreeViewControl)
                (Parent as WorkspaceTreeViewControl)?.handleTreeViewItemSelected();

            InvalidSelectedItemChanged = false;
            item.BringIntoView();
            if (!loaded)
            {
                // If the item was not loaded yet, the same work is repeated from its Loaded event.
                // Otherwise focus moves to the tree straight away.
                item.Loaded += new RoutedEventHandler(bringSelectedItemsIntoViewAfterLoaded);
            }
            else
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Loaded handler that redoes the selection and scrolling once the item exists, then
        /// unsubscribes from the sender. A new delegate for the same method and target removes the
        /// one added earlier.
        /// </summary>
        internal void bringSelectedItemsIntoViewAfterLoaded(object sender, EventArgs e)
        {
            if (mSelectedItems?.Count <= 0) return;
            var vItem = mSelectedItems[mSelectedItems.Count - 1];
            if (vItem == null) return; 
            InvalidSelectedItemChanged = true;
            vItem.IsSelected = true;
            if (Parent is CustomizeTreeViewControl)
                (Parent as CustomizeTreeViewControl)?.handleTreeViewItemSelected();
            else if (Parent is WorkspaceTreeViewControl)
                (Parent as WorkspaceTreeViewControl)?.handleTreeViewItemSelected();
            InvalidSelectedItemChanged = false;
            vItem.BringIntoView();
            this.Focus();
            var loadedItem = sender as CUITVItem;
            if (loadedItem != null)
                loadedItem.Loaded -= new RoutedEventHandler(bringSelectedItemsIntoViewAfterLoaded);
        }

        /// <summary>
        /// Pasting onto the parent itself places items inside it (Middle); pasting onto another
        /// item places them after it (Bottom). Same-file rules apply when the first copied item and
        /// the paste target share a CUIFile.
        /// </summary>
        internal void pasteTreeViewItem(CUITVItem parentItem, ArrayList itemsCopied, CUITVItem itemPasted)
        {
            if (parentItem != null && itemsCopied != null && itemsCopied.Count != 0 && itemPasted != null)
            {
                CUITVItem itemCopied = itemsCopied[0] as CUITVItem;
                if (itemCopied != null)
                {
                    bool sameCUI = itemCopied.CUIFile == itemPasted.CUIFile;
                    CurrentItemOverMode = parentItem == itemPasted ? TVItemOverMode.Middle : TVItemOverMode.Bottom;
                    cloneTreeViewItems(parentItem, itemPasted, itemsCopied, sameCUI);
                }
            }
        }

        /// <summary>
        /// Pastes into the target item itself, because parent and target are the same item.
        /// </summary>
        internal void pasteTreeViewItem(ArrayList itemsCopied, CUITVItem itemPasted)
        {
            if (itemsCopied != null && itemsCopied.Count != 0 && itemPasted != null)
            {
                pasteTreeViewItem(itemPasted, itemsCopied, itemPasted);
            }
        }

        /// <summary>
        /// Removes the whole selection only if every item is removable; a single non-removable item
        /// cancels the operation without a message.
        /// </summary>
        public void RemoveSelectedTVItems(bool includeSubItems, bool bSuppressConfirm)
        {
            if (mSelectedItems == null || mSelectedItems.Count <= 0)
            {
                return;
            }

            foreach (CUITVItem selectedItem in this.mSelectedItems)
            {
                if (!selectedItem.IsRemoveable())
                {
                    return;
                }
            }

            // Only the first selected item is checked for being a workspace. If it is, the
            // workspace confirmation replaces the general one.
            if (mSelectedItems[0] is WorkspaceTVItem)
            {
                if (!this.ConfirmDeleteWorkspace())
                {
                    return;
                }
                bSuppressConfirm = true;
            }

            if (!bSuppressConfirm && !MainWindow.ConfirmDelete(1 < mSelectedItems.Count))
            {
                return;
            }

            CUITVItem parentItem = mSelectedItems[0].Parent;
            // Removes items from a snapshot array, so the loop does not depend on mSelectedItems
            // staying unchanged during removal.
            CUITVItem[] array = (CUITVItem[])this.mSelectedItems.ToArray(typeof(CUITVItem));
            for (int i = 0; i < array.Length; i++)
            {
                if (includeSubItems)
                {
                    array[i].doRemoveTree();
                }
                else
                {
                    array[i].doRemove();
                }
            }

            // When the base selection is a click or tablet menus container, its children are
            // rebuilt after the removal. The parent of the first removed item is then scrolled
            // into view.
            if (this.SelectedItem is TabletClickTVItem || this.SelectedItem is MouseClickTVItem || this.SelectedItem is TabletMenusTVItem)
            {
                this.SelectedItem?.reInitChildItems();
            }
            parentItem?.BringIntoView(true, false);
        }

        /// <summary>
        /// Asks before deleting workspaces. The message depends on how many are selected and
        /// whether MainWindow.WSCURRENT is among them. Returns true only on Yes, and false for an
        /// empty selection.
        /// </summary>
        internal bool ConfirmDeleteWorkspace()
        {
            if (mSelectedItems == null || mSelectedItems.Count == 0)
            {
                return false;
            }

            string msg = LocalResources.GetString("IDS_DelWorkspace");
            if (1 == mSelectedItems.Count)
            {
                if (MainWindow.WSCURRENT == mSelectedItems[0]?.Tag)
                    msg = LocalResources.GetString("IDS_DelCurWorkspace");
            }
            else
            {
                msg = LocalResources.GetString("IDS_DelWorkspaces");
                foreach (CUITVItem item in mSelectedItems)
                {
                    if (MainWindow.WSCURRENT == item?.Tag)
                    {
                        msg = LocalResources.GetString("IDS_DelAllWorkspaces");
                        break;
                    }
                }
            }
            MessageBoxResult flag = MainWindow.ShowMessageBox(msg, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
            return MessageBoxResult.Yes == flag;
        }

        /// <summary>
        /// Forces every lazily built item to load its children, recursively down to the leaves.
        /// </summary>
        public void LoadItems()
        {
            foreach (CUITVItem item in this.Items)
            {
                exitLazyLoadMode(item);
            }
        }

        private void exitLazyLoadMode(CUITVItem item)
        {
            if (item == null)
            {
                return;
            }

            item.loadSubTVItems();
            foreach (CUITVItem i in item.Items)
            {
                exitLazyLoadMode(i);
            }
        }

        /// <summary>
        /// On each pointer move over the tree, decides the drop effect, the target route and the
        /// placement mode that OnPreviewDrop will act on.
        /// </summary>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            if (this.Parent is CustomizeTreeViewControl && true == MainWindow.Instance?.IsCustomizingWorkspace)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            Point ptMouseOver = e.GetPosition(this);
            // Scrolls during a drag: with the pointer in the bottom quarter, the next visible item
            // is brought into view; in the top quarter, the previous one. With ActualHeight 400
            // and the pointer at Y 350, distance is 50, which is below 100, so the tree scrolls
            // down.
            var distance = this.ActualHeight - ptMouseOver.Y;
            if (distance < this.ActualHeight / 4 && distance > 0)
            {
                var item = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, ptMouseOver);
                var nxt = item?.NextVisibleItem;
                nxt?.BringIntoView();
            }
            if (distance > this.ActualHeight / 4 * 3 && distance < this.ActualHeight)
            {
                var item = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, ptMouseOver);
                var pre = item?.PrevVisibleItem;
                pre?.BringIntoView();
            }

            CUITVItem mouseOverTVItem = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, e.GetPosition(this));
            if (mouseOverTVItem == null)
            {
                e.Effects = DragDropEffects.None;
                this.DragDropEffects = e.Effects;
                DrawInsertionMarker = false;
                return;
            }

            DragDropTVItems dataDropTVItem = e.Data.GetData(typeof(DragDropTVItems)) as DragDropTVItems;
            CUITVItem dragTVItemOwner = null;
            if (dataDropTVItem != null && dataDropTVItem.TreeViewItems.Count > 0)
            {
                dragTVItemOwner = dataDropTVItem.PointOfDrag;
            }
            IsDragging = true;
            DragDropEffects effects;
            // Copy needs exactly the left button plus Ctrl. Any other key state gives Move.
            if ((System.Windows.DragDropKeyStates.LeftMouseButton | System.Windows.DragDropKeyStates.ControlKey) == e.KeyStates)
            {
                effects = DragDropEffects.Copy;
            }
            else
            {
                effects = DragDropEffects.Move;
            }

            // The target item sets e.Effects. If it sets None, the route is cleared and the
            // remaining checks are skipped.
            mouseOverTVItem.TVItemDragOver(e, effects);

            if (e.Effects == DragDropEffects.None)
            {
                ItemRoute = string.Empty;
            }
            else
            {
                // Dropping on the dragged item or any item below it clears the route, which makes
                // the drop do nothing. The effect is kept for the cursor.
                if (mouseOverTVItem == dragTVItemOwner || this.isOverChild(mouseOverTVItem, dragTVItemOwner))
                {
                    ItemRoute = string.Empty;
                    this.DragDropEffects = e.Effects;
                    DrawInsertionMarker = false;
                    return;
                }
                AllowedDropLocation allowedDropLocation = AllowedDropLocation.NotAllowed;
                DropPermissionInfo[] dropInfos = null;
                // Looks up whether and where a drop is allowed. A drag without tree items, such as
                // a command list, uses the static table keyed by the target's type. A tree-item
                // drag uses the target's own table keyed by the dragged item's type. The first
                // matching entry wins, and no match means NotAllowed.
                if (dragTVItemOwner == null)
                {
                    dropInfos = CUITVItem.CommandListDropPermissionInfos;
                    if (dropInfos != null)
                    {
                        Type currentType = mouseOverTVItem.GetType();
                        foreach (DropPermissionInfo info in dropInfos)
                        {
                            if (info.TreeViewItemType == currentType)
                            {
                                allowedDropLocation = info.DropLocation;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    dropInfos = mouseOverTVItem.GetDropPermissionInfos();
                    if (dropInfos != null)
                    {
                        Type dragType = dragTVItemOwner.GetType();
                        foreach (DropPermissionInfo info in dropInfos)
                        {
                            if (info.TreeViewItemType == dragType)
                            {
                                allowedDropLocation = info.DropLocation;
                                break;
                            }
                        }
                    }
                }

                // Row panels and fold panels may go into a ribbon row only when that row's parent
                // is a panel source.
                if (dragTVItemOwner is RibbonRowPanelTVItem || dragTVItemOwner is RibbonFoldPanelTVItem)
                {
                    if (mouseOverTVItem?.Parent is RibbonRowTVItem)
                    {
                        if (!(mouseOverTVItem?.Parent?.Parent is RibbonPanelSourceTVItem))
                        {
                            allowedDropLocation = AllowedDropLocation.NotAllowed;
                        }
                    }
                }

                if (allowedDropLocation == AllowedDropLocation.NotAllowed)
                {
                    e.Effects = DragDropEffects.None;
                    ItemRoute = string.Empty;
                    this.DragDropEffects = e.Effects;
                    DrawInsertionMarker = false;
                    return;
                }

                // Places the drop by height within an item taken as 18 units tall: below 6 (18 / 3
                // in integer division) is Top, above 12 is Bottom, and between is Middle.
                // Brother-only targets split Middle at 9, Child-only targets force Middle, an
                // expanded split button turns anything but Top into Middle, and a split-button
                // command cannot take Top. For example, y 10 over a Brother-only item gives
                // Bottom.
                TVItemOverMode itemOverMode = CurrentItemOverMode;
                Point position = e.GetPosition(mouseOverTVItem);
                double y = position.Y;
                int num = 18;
                if (y < num / 3)
                {
                    CurrentItemOverMode = TVItemOverMode.Top;
                }
                else if (y > num - num / 3)
                {
                    CurrentItemOverMode = TVItemOverMode.Bottom;
                }
                else
                {
                    CurrentItemOverMode = TVItemOverMode.Middle;
                }
                if (TVItemOverMode.Middle == CurrentItemOverMode && AllowedDropLocation.Brother == allowedDropLocation)
                {
                    if (y <= num / 2.0)
                    {
                        CurrentItemOverMode = TVItemOverMode.Top;
                    }
                    else
                    {
                        CurrentItemOverMode = TVItemOverMode.Bottom;
                    }
                }
                if ((TVItemOverMode.Bottom == CurrentItemOverMode || TVItemOverMode.Top == CurrentItemOverMode) && AllowedDropLocation.Child == allowedDropLocation)
                {
                    CurrentItemOverMode = TVItemOverMode.Middle;
                }
                if (mouseOverTVItem is RibbonSplitButtonTVItem && mouseOverTVItem.IsExpanded && CurrentItemOverMode != TVItemOverMode.Top)
                {
                    CurrentItemOverMode = TVItemOverMode.Middle;
                }
                if (mouseOverTVItem is RibbonSplitButtonCommandTVItem && CurrentItemOverMode == TVItemOverMode.Top)
                {
                    CurrentItemOverMode = TVItemOverMode.Middle;
                }
                // The marker is redrawn only when the route or the mode has changed since the
                // previous move.
                if (updateItemRoute(mouseOverTVItem) || itemOverMode != CurrentItemOverMode)
                {
                    DrawInsertionMarker = true;
                }
            }
            this.DragDropEffects = e.Effects;
        }

        /// <summary>
        /// Restores the last computed effect when the drag leaves.
        /// </summary>
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            IsDragging = false;
            e.Effects = DragDropEffects;
            base.OnPreviewDragLeave(e);
        }

        /// <summary>
        /// Walks up from the item under the pointer and reports whether itemMoving is an ancestor;
        /// the item itself does not count. A hit also clears ItemRoute.
        /// </summary>
        private bool isOverChild(CUITVItem mouseOverTVItem, CUITVItem itemMoving)
        {
            CUITVItem tParent = mouseOverTVItem;
            while (tParent?.Parent != null)
            {
                if (tParent.Parent == itemMoving)
                {
                    this.ItemRoute = "";
                    return true;
                }
                tParent = tParent.Parent;
            }
            return false;
        }

        /// <summary>
        /// Builds the sibling-index path from the root, for example "0|3|2" for the child at index
        /// 2 of the child at index 3 of the first root. Stores the new route and returns true only
        /// if it differs from the stored one.
        /// </summary>
        private bool updateItemRoute(CUITVItem mouseOverTVItem)
        {
            CUITVItem parent = mouseOverTVItem;
            string newItemRoute = mouseOverTVItem?.Index.ToString();
            while (parent.Parent != null)
            {
                parent = parent.Parent;
                newItemRoute = parent.Index + "|" + newItemRoute;
            }

            if (newItemRoute == ItemRoute)
            {
                return false;
            }
            ItemRoute = newItemRoute;
            return true;
        }

        /// <summary>
        /// Acts only when the last drag-over left a route. Command-list data goes to
        /// DropCommandItems. Tree items are reordered when a Move keeps them under the same parent,
        /// and cloned otherwise.
        /// </summary>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            e.Effects = this.DragDropEffects;
            if (e.Data.GetDataPresent(typeof(CommandList)) && ItemRoute != "")
            {
                DropCommandItems(e);
                base.OnPreviewDrop(e);
                return;
            }

            if (e.Data.GetDataPresent(typeof(DragDropTVItems)) && ItemRoute != "")
            {
                CUITVItem mouseOverTVItem = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, e.GetPosition(this));
                DragDropTVItems dropData = e.Data.GetData(typeof(DragDropTVItems)) as DragDropTVItems;
                CUITVItem dragTVItemOwner = dropData?.PointOfDrag;
                if (mouseOverTVItem == null || dragTVItemOwner == null)
                {
                    IsDragging = false;
                    base.OnPreviewDrop(e);
                    return;
                }
                // A Move dropped into the middle of the dragged item's own parent becomes a drop
                // relative to the parent's first child: before it, or after it for panel sources
                // and split buttons.
                if (dragTVItemOwner.Parent == mouseOverTVItem && e.Effects == DragDropEffects.Move && TVItemOverMode.Middle == CurrentItemOverMode)
                {
                    if (mouseOverTVItem is RibbonPanelSourceTVItem ||
                       mouseOverTVItem is RibbonSplitButtonTVItem)
                    {
                        CurrentItemOverMode = TVItemOverMode.Bottom;
                    }
                    else
                    {
                        CurrentItemOverMode = TVItemOverMode.Top;
                    }
                    mouseOverTVItem = mouseOverTVItem.FirstItem;
                }

                // For a Move before or after a sibling under the same parent, OnReorderingItems
                // reorders the model items, placing them after the target unless the mode is Top.
                // The moved items are then reselected by Tag in the returned collection.
                if (dragTVItemOwner.Parent == mouseOverTVItem.Parent && e.Effects == DragDropEffects.Move && TVItemOverMode.Middle != CurrentItemOverMode)
                {
                    try
                    {
                        this.mSelectedItems.Clear();
                        ArrayList items = getCUIItems(dropData.TreeViewItems);
                        ItemCollection itemCollection = mouseOverTVItem.OnReorderingItems(items, mouseOverTVItem, CurrentItemOverMode != TVItemOverMode.Top);
                        CUITVItem cuiTVItem = null;
                        ArrayList arrayList = new ArrayList();
                        foreach (object item in items)
                        {
                            cuiTVItem = FindTreeViewItemByTag(item, itemCollection);
                            if (cuiTVItem != null)
                            {
                                arrayList.Add(cuiTVItem);
                            }
                        }
                        SelectItems(arrayList);
                    }
                    finally
                    {
                        IsDragging = false;
                    }
                    base.OnPreviewDrop(e);
                    return;
                }
                // Otherwise the items are cloned, with same-file rules when the drag owner and the
                // target share a CUIFile.
                bool sameCUI = (dragTVItemOwner.CUIFile == mouseOverTVItem.CUIFile);
                try
                {
                    // The route without its last part leads to the target's parent. For example,
                    // "0|3|2" walks to Items[0] and then to its child at index 3, which receives
                    // the items.
                    string[] itemRoutes = ItemRoute.Split(new char[1] { '|' });
                    ItemCollection items = this.Items;
                    CUITVItem cuiTVItem = null;
                    for (int i = 0; i < itemRoutes.Length - 1; i++)
                    {
                        if (items == null)
                            break;
                        cuiTVItem = items[int.Parse(itemRoutes[i])] as CUITVItem;
                        items = cuiTVItem?.Items;
                    }
                    // Middle placement, an unresolved path, or the main file root as parent all
                    // make the target itself the parent.
                    if (cuiTVItem == null || TVItemOverMode.Middle == CurrentItemOverMode || (cuiTVItem is MainCUIFileTVItem))
                    {
                        cuiTVItem = mouseOverTVItem;
                    }
                    cloneTreeViewItems(cuiTVItem, mouseOverTVItem, dropData.TreeViewItems, sameCUI);
                }
                finally
                {
                    IsDragging = false;
                }
            }
            IsDragging = false;
            base.OnPreviewDrop(e);
        }

        /// <summary>
        /// Resolves the target under the pointer and passes the command list on. The drag flag is
        /// reset even if the drop throws.
        /// </summary>
        private void DropCommandItems(DragEventArgs e)
        {
            try
            {
                CUITVItem mouseOverTVItem = ObbeVoUtil.GetElementFromPoint<CUITVItem>(this, e.GetPosition(this));
                if (mouseOverTVItem != null)
                {
                    CommandList commandList = (CommandList)e.Data.GetData(typeof(CommandList));
                    DropCommandItems(mouseOverTVItem, commandList);
                }
            }
            finally
            {
                IsDragging = false;
            }
        }

        /// <summary>
        /// Drops each command onto the target using CurrentItemOverMode and reusing existing
        /// macros. Each added item whose Tag is an ElementBase is marked modified. After a Middle
        /// drop the target is expanded, and the added items become the selection.
        /// </summary>
        internal void DropCommandItems(CUITVItem mouseOverTVItem, CommandList commandList)
        {
            if (mouseOverTVItem == null)
                return;
            this.ClearSelectedItems();
            if (mouseOverTVItem.Parent?.Items == null)
            {
                if (mouseOverTVItem.Parent?.LastItem == mouseOverTVItem && mouseOverTVItem is CUIContainerTVItem && 
                    !mouseOverTVItem.IsExpanded && mouseOverTVItem.Items.Count > 0 && CurrentItemOverMode == TVItemOverMode.Bottom)
                {
                    mouseOverTVItem = mouseOverTVItem.Parent;
                    CurrentItemOverMode = TVItemOverMode.Middle;
                }
            }
            MacroCloneAction macroAction = MacroCloneAction.UseExist;
            ArrayList arrayList = new ArrayList();
            foreach (CommandListItem commandListItem in commandList)
            {
                if (commandListItem != null)
                {
                    CUITVItem dAdded = mouseOverTVItem.OnCommandListDrop(commandListItem, mouseOverTVItem, CurrentItemOverMode, macroAction);
                    if (dAdded  != null)
                    {
                        arrayList.Add(dAdded);
                        if (dAdded.Tag is ElementBase)
                        {
                            ((ElementBase)dAdded.Tag).SetIsModified();
                        }
                    }
                }
            }

            if (!mouseOverTVItem.IsExpanded && TVItemOverMode.Middle == CurrentItemOverMode)
            {
                mouseOverTVItem.IsExpanded = true;
            }
            SelectItems(arrayList);
        }

        /// <summary>
        /// Maps tree items to their model objects (Tags) in collection order, skipping items
        /// without one.
        /// </summary>
        private ArrayList getCUIItems(ICollection items)
        {
            ArrayList arrayList = new ArrayList();
            foreach (CUITVItem item in items)
            {
                if (item?.Tag != null)
                {
                    arrayList.Add(item.Tag);
                }
            }
            return arrayList;
        }

        /// <summary>
        /// Registered as a render-affecting property, so a change redraws the tree. Defaults to
        /// false.
        /// </summary>
        public static DependencyProperty OverrideItemForegroundProperty = DependencyProperty.Register("OverrideItemForeground", typeof(bool), typeof(MultiSelectTreeView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
        public bool OverrideItemForeground
        {
            get
            {
                return (bool)this.GetValue(OverrideItemForegroundProperty);
            }
            set
            {
                this.SetValue(OverrideItemForegroundProperty, value);
            }
        }

        /// <summary>
        /// Top, Head and Before are the same value, so a comparison against any of them matches the
        /// others.
        /// </summary>
        internal enum TVItemOverMode { Top, Middle, Bottom, Head = Top, Before = Top }

        /// <summary>
        /// Selection list that keeps each item's IsInSelectedItems in step with membership. Items
        /// are marked on add; on remove and clear they are unmarked and unselected. Only CUITVItems
        /// are accepted, each at most once.
        /// </summary>
        private class SelectedItemCollection : ArrayList
        {
            /// <summary>
            /// Out-of-range indexes, such as the last index of an empty list, return null instead
            /// of throwing.
            /// </summary>
            public new CUITVItem this[int index]
            {
                set
                {
                    base[index] = value;
                }
                get
                {
                    return index < base.Count && index >= 0 ? base[index] as CUITVItem : null;
                }
            }

            /// <summary>
            /// Returns -1 and changes nothing for a value that is not a CUITVItem or is already in
            /// the list.
            /// </summary>
            public override int Add(object value)
            {
                if (value is CUITVItem && !this.Contains(value))
                {
                    (value as CUITVItem).IsInSelectedItems = true;
                    return base.Add(value);
                }
                return -1;
            }

            public override void AddRange(ICollection c)
            {
                foreach (object value in c)
                {
                    CUITVItem tvItem = value as CUITVItem;
                    if (tvItem != null && !this.Contains(tvItem))
                    {
                        tvItem.IsInSelectedItems = true;
                        base.Add(tvItem);
                    }
                }
            }

            public override void Remove(object obj)
            {
                if (obj is CUITVItem)
                {
                    (obj as CUITVItem).IsInSelectedItems = false;
                    (obj as CUITVItem).IsSelected = false;
                }
                base.Remove(obj);
            }

            /// <summary>
            /// Unselecting the tree's selected item here can raise SelectedItemChanged;
            /// OnSelectedItemChanged ignores a change to no selection.
            /// </summary>
            public override void Clear()
            {
                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i] is CUITVItem)
                    {
                        (base[i] as CUITVItem).IsInSelectedItems = false;
                        (base[i] as CUITVItem).IsSelected = false;
                    }
                }
                base.Clear();
            }
        }

        /// <summary>
        /// Drag payload: the ordered selection, plus the item the drag started on. That item's type
        /// selects the drop permissions, and its parent decides between reordering and cloning.
        /// </summary>
        public class DragDropTVItems
        {
            public ICollection TreeViewItems { get; private set; }
            public CUITVItem PointOfDrag { get; private set; }
            public DragDropTVItems(ICollection items, CUITVItem pointOfDrag)
            {
                TreeViewItems = items;
                PointOfDrag = pointOfDrag;
            }
        }

        /// <summary>
        /// Orders by Index without regard to parent, so items under different parents interleave by
        /// position. Items that are not CUITVItems sort first.
        /// </summary>
        private class TVItemComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                CUITVItem item1 = x as CUITVItem;
                CUITVItem item2 = y as CUITVItem;
                if (item1 == null)
                {
                    return int.MinValue;
                }
                if (item2 == null)
                {
                    return int.MaxValue;
                }
                return item1.Index.CompareTo(item2.Index);
            }
        }
    }
}
