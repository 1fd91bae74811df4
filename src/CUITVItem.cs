/*
 * Base class for the nodes of a customization tree, built on the WPF TreeViewItem. Each node binds
 * a CustomizationSection (CUIFile) and a model element in Tag. Children are filled lazily through
 * initChildItems. Per-type drop tables decide drag-over, copy and paste. Inline renaming swaps a
 * TextBox in for the label TextBlock, and helper methods create toolbars, menus, panels, ribbon
 * rows and separators both in the model and as tree nodes. Reordering, cloning and command-list
 * drops go upward: the parentHandle helpers call the parent node's virtual On… hooks, which
 * derived classes override, while the rename timer, the check-box guard and
 * MainWindow.Instance.CopiedItems are shared by every item.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Globalization;
using System.Collections.Specialized;
using System.Timers;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class CUITVItem : TreeViewItem
    {
        /// <summary>
        /// A single DispatcherTimer shared by every item through the static field, so at most one
        /// delayed rename is pending at a time. startDoRenameTimer attaches the calling item's
        /// endDoRenameTimer, and stopTimer detaches it before the rename starts. A DispatcherTimer
        /// ticks on the dispatcher thread, so doRename can touch the template controls directly.
        /// </summary>
        protected static System.Windows.Threading.DispatcherTimer mRenameTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// The three template parts are cached on first use by the CheckBox, TextBlock and TextBox
        /// properties; the constructors store the check box right after InitializeComponent.
        /// </summary>
        protected CheckBox mCheckBox;
        protected TextBlock mTextBlock;
        protected TextBox mTextBox;
        /// <summary>
        /// Set by OnDragOver and cleared by OnDragLeave and OnDrop; OnRender draws an insertion
        /// marker only while it is true.
        /// </summary>
        private bool mIsDragOver = false;
        /// <summary>
        /// These three flags hold the options of a BringIntoView call made before the item is
        /// loaded, and bringIntoViewAfterLoaded applies them when the Loaded event arrives;
        /// selecting defaults to true.
        /// </summary>
        private bool mExpandAfterBringIntoView = false;
        private bool mRenameAfterBringIntoView = false;
        private bool mSelectAfterBringIntoView = true;

        /// <summary>
        /// True while Items may hold only the placeholder from createPlaceholderItem.
        /// loadSubTVItems resets it and builds the real children once, so code that reads Items
        /// calls loadSubTVItems first.
        /// </summary>
        internal bool LazyLoad { get; set; }
        /// <summary>
        /// The section this node belongs to. Editing members read CUIFile.ReadOnly or
        /// CUIFile.MenuGroup directly, so it must be set before they run; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public CustomizationSection CUIFile { get; internal set; }
        public TreeViewItemIconType IconType { get; internal set; }
        public TreeViewItemType ItemType { get; internal set; }
        /// <summary>
        /// Hides the base Parent and yields null for a top-level node, whose logical parent is the
        /// tree view itself, and for any parent that is not a CUITVItem. BaseParent keeps any
        /// TreeViewItem parent.
        /// </summary>
        public CUITVItem Parent { get { return base.Parent as CUITVItem; } }
        public TreeViewItem BaseParent { get { return base.Parent as TreeViewItem; } }
        /// <summary>
        /// Gates the editing entries of the context menu and the paste and duplicate checks;
        /// derived classes may narrow it further.
        /// </summary>
        protected virtual bool IsEditEnable { get { return !CUIFile.ReadOnly; } }
        protected virtual bool EnableContextMenu { get { return true; } }
        /// <summary>
        /// Static reentrancy guard for checkStateChanged. While it is set, check-box changes made
        /// from inside the handler raise Checked events that return at once instead of cascading
        /// through the tree.
        /// </summary>
        internal static bool InvalidCheckedUnCheckedProcessing { get; set; } = false;
        /// <summary>
        /// Null at this level. GetDropPermissionInfos finds a static property of this name on the
        /// runtime type by reflection, so a derived class publishes its own table under the same
        /// name. When no class on the way up declares one, this null is returned and both drag-over
        /// and paste reject tree items.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = null;

        /// <summary>
        /// Maps a tree item type to whether command list entries may be dropped or pasted onto it.
        /// OnCommandListDragOver and IsPasteAllowed compare against the node's exact runtime type
        /// and only test for NotAllowed, so an unlisted type, including a subclass of a listed one,
        /// accepts no commands.
        /// </summary>
        internal static DropPermissionInfo[] CommandListDropPermissionInfos { get; private set; } =
            new DropPermissionInfo[]
            {
                new DropPermissionInfo(typeof(MenuItemTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(MenuItemSeparatorTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(SubMenuTVItem), AllowedDropLocation.BrotherAndChild),
                new DropPermissionInfo(typeof(ShortcutMenuTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(ToolbarTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(ToolbarFlyoutTVItem), AllowedDropLocation.BrotherAndChild),
                new DropPermissionInfo(typeof(ToolbarItemTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(ToolbarControlTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(ToolbarItemSeparatorTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(MouseButtonTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(MouseClickTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(TabletButtonTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(TabletMenuColumnTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(TabletMenuRowTVItem),AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(TabletClickTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(ShortcutKeyTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(ShortcutKeysTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(ScreenMenuTVItem), AllowedDropLocation.NotAllowed),
                new DropPermissionInfo(typeof(ScreenMenuLineTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(ImageMenuTVItem), AllowedDropLocation.NotAllowed),
                new DropPermissionInfo(typeof(ImageSlideTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(DoubleClickActionTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(DoubleClickCmdTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(PanelRowTVItem), AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(PanelItemTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(PanelFlyoutTVItem), AllowedDropLocation.BrotherAndChild),
                new DropPermissionInfo(typeof(PanelItemSeparatorTVItem), AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(PanelControlTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RootRibbonPanelsTVItem),AllowedDropLocation.NotAllowed),
                new DropPermissionInfo(typeof(RibbonPanelSourceTVItem),AllowedDropLocation.NotAllowed),
                new DropPermissionInfo(typeof(RibbonRowTVItem),AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(RibbonRowPanelTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonFoldPanelTVItem),AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(RibbonItemContainerTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonSplitButtonTVItem),AllowedDropLocation.BrotherAndChild),
                new DropPermissionInfo(typeof(RibbonItemSeparatorTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonCommandButtonTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonToggleButtonTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonButtonTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonControlTVItem),AllowedDropLocation.Brother),
                new DropPermissionInfo(typeof(RibbonDialogBoxLauncherTVItem),AllowedDropLocation.Child),
                new DropPermissionInfo(typeof(RibbonSplitButtonCommandTVItem),AllowedDropLocation.BrotherAndChild),
                new DropPermissionInfo(typeof(QATToolbarTVItem),AllowedDropLocation.Child),
            };

        /// <summary>
        /// Registered with AffectsRender, so a change of the value makes the item redraw.
        /// </summary>
        public static DependencyProperty OverrideForegroundProperty = DependencyProperty.Register("OverrideForeground", typeof(bool), typeof(CUITVItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Registered with AffectsMeasure, so a change of the value triggers a new layout pass for
        /// the item.
        /// </summary>
        public static DependencyProperty IsRenamingProperty = DependencyProperty.Register("IsRenaming", typeof(bool), typeof(CUITVItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Defaults to true. OnItemsChanged updates it on adds and removals so that the final child
        /// of a parent carries true and its predecessor false.
        /// </summary>
        public static DependencyProperty IsLastItemProperty = DependencyProperty.Register("IsLastItem", typeof(bool), typeof(CUITVItem), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// doRename does nothing unless this is true.
        /// </summary>
        public static DependencyProperty IsInSelectedItemsProperty = DependencyProperty.Register("IsInSelectedItems", typeof(bool), typeof(CUITVItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Walks the logical parent chain through TreeViewItem ancestors until one's parent is a
        /// MultiSelectTreeView. Returns null when the chain ends elsewhere, for example for a
        /// detached node. Many members dereference the result, so they need the node to sit in a
        /// tree.
        /// </summary>
        public MultiSelectTreeView TreeView
        {
            get
            {
                try
                {
                    MultiSelectTreeView tv = null;
                    TreeViewItem item = this;
                    while (item != null)
                    {
                        tv = item.Parent as MultiSelectTreeView;
                        if (tv != null)
                            return tv;
                        item = item.Parent as TreeViewItem;
                    }
                }
                catch { }
                return null;
            }
        }
        /// <summary>
        /// Loads lazy children first, so the placeholder is never returned as the first child.
        /// </summary>
        public CUITVItem FirstItem
        {
            get
            {
                loadSubTVItems();
                if (Items != null && Items.Count > 0)
                    return Items[0] as CUITVItem;
                return null;
            }
        }
        /// <summary>
        /// For the first child IndexOf gives 0, and index -1 makes the indexer throw; a top-level
        /// node has a null Parent. Both exceptions are caught and yield null.
        /// </summary>
        public CUITVItem PrevItem
        {
            get
            {
                try
                {
                    CUITVItem parent = Parent;
                    return parent.Items[parent.Items.IndexOf(this) - 1] as CUITVItem;
                }
                catch { }
                return null;
            }
        }
        /// <summary>
        /// For the last child, index + 1 runs past the end and the indexer throws; the catch
        /// returns null, as it does when the node has no CUITVItem parent.
        /// </summary>
        public CUITVItem NextItem
        {
            get
            {
                try
                {
                    CUITVItem parent = Parent;
                    if (parent != null)
                    {
                        ItemCollection items = parent.Items;
                        int index = items.IndexOf(this);
                        if (index >= 0)
                            return items[index + 1] as CUITVItem;
                    }
                }
                catch { }
                return null;
            }
        }
        public CUITVItem LastItem
        {
            get
            {
                return getLastItem(this);
            }
        }
        /// <summary>
        /// Previous node in display order. The first child returns its parent; otherwise the walk
        /// starts at the previous sibling and, while that node is expanded, descends to its last
        /// child. Example: siblings A (expanded, children a1 and a2, both collapsed) and B; Up from
        /// B tests A, finds it expanded, moves to a2 and returns it. A top-level node has a null
        /// Parent, so it ends in the catch and returns null.
        /// </summary>
        public CUITVItem PrevVisibleItem
        {
            get
            {
                CUITVItem parent;
                int index;
                try
                {
                    parent = Parent;
                    index = parent.Items.IndexOf(this);
                    if (index == 0) return parent;

                    CUITVItem item = parent.Items[index - 1] as CUITVItem;
                    while (item != null)
                    {
                        if (item.IsExpanded)
                        {
                            parent = item;
                            item = parent.Items[parent.Items.Count - 1] as CUITVItem;
                        }
                        else
                        {
                            return item;
                        }
                    }
                }
                catch { }
                return null;
            }
        }
        /// <summary>
        /// Next node in display order: the first child if this node is expanded, else the next
        /// sibling of this node or of the nearest ancestor that has one. Example: c is the last
        /// child of B, and B has a next sibling D under R; Down from c finds nothing after c,
        /// climbs to R with B's index and returns D. Climbing past a top-level node dereferences a
        /// null Parent, which the catch turns into null.
        /// </summary>
        public CUITVItem NextVisibleItem
        {
            get
            {
                try
                {
                    if (IsExpanded)
                        return Items[0] as CUITVItem;
                    CUITVItem parent = Parent;
                    CUITVItem item = this;
                    int index = parent.Items.IndexOf(this);
                    while (parent != null)
                    {
                        if (index + 1 < parent.Items.Count)
                            return (parent.Items[index + 1] as CUITVItem);
                        else
                        {
                            // Climb one level; the next pass tests the sibling after the ancestor
                            // just left.
                            item = parent;
                            parent = parent.Parent;
                            index = parent.Items.IndexOf(item);
                        }
                    }
                }
                catch { }
                return null;
            }
        }
        /// <summary>
        /// Position among the parent's items. It is 0 when the parent is not a TreeViewItem (a
        /// top-level or detached node) and -1 if the lookup throws. getInsertionIndex uses it as a
        /// list position.
        /// </summary>
        public int Index
        {
            get
            {
                try
                {
                    TreeViewItem parent = BaseParent;
                    return parent != null ? parent.Items.IndexOf(this) : 0;
                }
                catch { }
                return -1;
            }
        }
        /// <summary>
        /// loadSubTVItems runs before the count check, so an unloaded item whose only child is
        /// the placeholder loads first and the check sees its real children.
        /// </summary>
        internal static CUITVItem getLastItem(CUITVItem item)
        {
            item?.loadSubTVItems();
            if (item?.Items != null && item.Items.Count > 0)
            {
                // The result is also null when the last child is not a CUITVItem.
                return (item.Items[item.Items.Count - 1] as CUITVItem);
            }
            return null;
        }
        internal TextBlock TextBlock
        {
            get
            {
                // ApplyTemplate makes sure the template is expanded before FindName looks up the
                // named part. FindName gives null when the template has no such part, and doRename
                // and renameDone return early in that case.
                if (mTextBlock == null)
                {
                    this.ApplyTemplate();
                    mTextBlock = (TextBlock)this.Template.FindName("treeViewItemTextBlock", this);
                }
                return mTextBlock;
            }
            // Setting the cache replaces the template lookup until it is set back to null.
            set { mTextBlock = value; }
        }
        internal TextBox TextBox
        {
            get
            {
                if (mTextBox == null)
                {
                    this.ApplyTemplate();
                    mTextBox = (TextBox)this.Template.FindName("treeViewItemTextBox", this);
                }
                return mTextBox;
            }
            set { mTextBox = value; }
        }
        internal CheckBox CheckBox
        {
            get
            {
                if (mCheckBox == null)
                {
                    this.ApplyTemplate();
                    mCheckBox = (CheckBox)this.Template.FindName("treeViewItemCheckBox", this);
                }
                return mCheckBox;
            }
            set { mCheckBox = value; }
        }
        /// <summary>
        /// These three properties go through the CheckBox property, so the first access applies the
        /// template and looks up the check box.
        /// </summary>
        public Visibility CheckBoxVisibility
        {
            get { return CheckBox.Visibility; }
            set { CheckBox.Visibility = value; }
        }
        public bool CheckBoxIsThreeState
        {
            get { return CheckBox.IsThreeState; }
            set { CheckBox.IsThreeState = value; }
        }
        public bool? CheckBoxChecked
        {
            get { return CheckBox.IsChecked; }
            set { CheckBox.IsChecked = value; }
        }
        /// <summary>
        /// Resolves the open document that owns this section. It returns the main document when the
        /// section is the main file, else the first listed document holding this very section, else
        /// a partial document looked up by file name. Without a section the result is null.
        /// </summary>
        public Document CUIFileDoc
        {
            get
            {
                if (CUIFile == null)
                    return null;
                if (CUIFile == Document.MainCuiDoc?.CUIFile)
                    return Document.MainCuiDoc;
                // The section's file name may differ from the name the document is listed under
                // (a partial listed by a bare name), so the document of this very section comes first.
                foreach (Document doc in Document.Documents)
                {
                    if (doc.CUIFile == CUIFile)
                        return doc;
                }
                // Reached when no listed document's CUIFile equals this section.
                return Document.GetPartialDocument(CUIFile.CUIFileName);
            }
        }
        public bool IsRenaming
        {
            get { return (bool)GetValue(IsRenamingProperty); }
            set { SetValue(IsRenamingProperty, value); }
        }
        public bool OverrideForeground
        {
            get { return (bool)GetValue(OverrideForegroundProperty); }
            set { SetValue(OverrideForegroundProperty, value); }
        }
        public bool IsLastItem
        {
            get { return (bool)GetValue(IsLastItemProperty); }
            set { SetValue(IsLastItemProperty, value); }
        }
        public bool IsInSelectedItems
        {
            get { return (bool)GetValue(IsInSelectedItemsProperty); }
            set { SetValue(IsInSelectedItemsProperty, value); }
        }
        /// <summary>
        /// Builds a new key from the section and the tag's element id on each call. It is null when
        /// the tag is not a CustomizationElement, there is no section, or the id is null or empty.
        /// </summary>
        public UidPair UidPair
        {
            get
            {
                CustomizationElement tag = Tag as CustomizationElement;
                if (tag != null && CUIFile != null && tag.ElementID != null && 0 < tag.ElementID.Length)
                    return new UidPair(CUIFile, tag.ElementID);
                return null;
            }
        }

        /// <summary>
        /// creates a TreeViewItem
        /// </summary>
        public CUITVItem()
        {
            // This form leaves CUIFile, Tag and IconType unset and does not subscribe to Expanded,
            // so lazy children of such an item load only through an explicit loadSubTVItems call.
            ItemType = TreeViewItemType.Unknown;
            AllowDrop = true;
            InitializeComponent();
            // InitializeComponent has built the template by now, so the check box can be taken
            // from it directly and cached.
            CheckBox = (CheckBox)Template.FindName("treeViewItemCheckBox", this);
        }
        /// <summary>
        /// initializes a newly created TreeViewItem with the specified CUI file section, tag, icon type, and label or resource ID.
        /// </summary>
        protected CUITVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
        {
            IconType = iconType;
            InitializeComponent();
            CheckBox = (CheckBox)Template.FindName("treeViewItemCheckBox", this);
            CUIFile = custSection;
            Tag = tag;
            ItemType = treeViewItemType;
            if (labelOrResourceId != null && 0 < labelOrResourceId.Length)
            {
                // A null or empty label leaves Header unset. Otherwise isResourceId picks between
                // a localized resource string and the literal text.
                Header = (isResourceId ? LocalResources.GetString(labelOrResourceId) : labelOrResourceId);
            }
            // Expanding the node triggers the lazy load of its children through OnBeforeExpand.
            Expanded += new RoutedEventHandler(OnBeforeExpand);
            AllowDrop = true;
        }

        /// <summary>
        /// Copy follows the drag rule alone, while duplicate also needs an editable section because
        /// it writes into it.
        /// </summary>
        internal virtual bool IsCopyAllowed() { return this.IsStartDragAllowed(); }
        internal virtual bool IsDuplicateAllowed() { return this.IsStartDragAllowed() && IsEditEnable; }
        /// <summary>
        /// Nodes whose exact runtime type appears in the list below cannot be dragged, copied or
        /// duplicated; every other type can. Array.IndexOf compares Type objects for equality, so a
        /// class derived from a listed type is allowed, and the repeated entries make no
        /// difference.
        /// </summary>
        internal virtual bool IsStartDragAllowed()
        {
            Type[] tps = new Type[] {
          typeof(MainCUIFileTVItem),
          typeof(LegacyTVItem),
          typeof(LispFilesTVItem),
          typeof(WorkspacesTVItem),
          typeof(MenusTVItem),
          typeof(ToolbarsTVItem),
          typeof(ImageMenusTVItem),
          typeof(ShortcutMenusTVItem),
          typeof(MouseButtonsTVItem),
          typeof(MouseClickTVItem),
          typeof(KeyboardShortCutsTVItem),
          typeof(ShortcutKeysTVItem),
          typeof(TemporaryOverridesTVItem),
          typeof(LispFilesTVItem),
          typeof(TabletMenusTVItem),
          typeof(TabletMenuRowTVItem),
          typeof(TabletButtonsTVItem),
          typeof(TabletClickTVItem),
          typeof(ScreenMenusTVItem),
          typeof(ImageMenusTVItem),
          typeof(DoubleClickActionsTVItem),
          typeof(PanelsTVItem),
          typeof(PanelSeparatorTVItem),
          typeof(RootRibbonPanelsTVItem),
          typeof(RootRibbonTabsTVItem),
          typeof(RootRibbonTVItem),
          typeof(RibbonContextualTabStatesTVItem),
          typeof(QATToolbarsTVItem),
        };
            Type tp = this.GetType();
            if (Array.IndexOf(tps, tp) < 0)
                return true;
            return false;
        }
        /// <summary>
        /// Paste is enabled only when every object in CopiedItems is accepted, at least one is
        /// present and the section is editable. Null entries count as accepted. A command list item
        /// is accepted when this node's own type has a table entry other than NotAllowed, and any
        /// other object when its exact type appears in this node's drop table. The first rejection
        /// stops the loop. Example: two copied tree items where only the first type is listed give
        /// CountAllowed 1 against CountItem 2, so paste is refused.
        /// </summary>
        internal virtual bool IsPasteAllowed()
        {
            if (MainWindow.Instance?.CopiedItems == null)
                return false;
            int CountItem = MainWindow.Instance.CopiedItems.Count;
            int CountAllowed = 0;
            foreach (object obj in MainWindow.Instance.CopiedItems)
            {
                if (obj == null)
                {
                    CountAllowed++;
                    continue;
                }
                else if (obj is CommandListItem)
                {
                    // For command list entries the type of this target node is looked up, not the
                    // type of the copied object.
                    Type objType = this.GetType();
                    bool bFound = false;
                    foreach (var cmdListDropPermissionInfo in CommandListDropPermissionInfos)
                    {
                        if (cmdListDropPermissionInfo != null
                            && cmdListDropPermissionInfo.TreeViewItemType == objType
                            && cmdListDropPermissionInfo.DropLocation != AllowedDropLocation.NotAllowed)
                        {
                            CountAllowed++;
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound)
                        continue;
                    // A command item that this node type does not accept ends the scan, leaving
                    // the count below CountItem.
                    break;
                }
                Type tp = obj.GetType();
                // The local table hides the static property of the same name and is fetched again
                // for each copied object.
                DropPermissionInfo[] DropPermissionInfos = GetDropPermissionInfos();
                if (DropPermissionInfos == null)
                    break;
                bool bAllow = false;
                foreach (DropPermissionInfo di in DropPermissionInfos)
                {
                    if (di.TreeViewItemType == tp)
                    {
                        CountAllowed++;
                        bAllow = true;
                        break;
                    }
                }

                if (!bAllow)
                    break;
            }
            // CountAllowed != 0 rejects an empty copy list, where both counts are zero.
            if (CountAllowed != 0
                && CountAllowed == CountItem
                && IsEditEnable)
                return true;
            return false;
        }
        /// <summary>
        /// Reflection decides. GetMethod returns the most derived override of setNewName, so a
        /// DeclaringType other than CUITVItem means the runtime type implements renaming. Read-only
        /// sections are excluded.
        /// </summary>
        internal virtual bool IsRenameable()
        {
            MethodInfo mi = this.GetType().GetMethod("setNewName", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi.DeclaringType != typeof(CUITVItem)
                && !CUIFile.ReadOnly)
                return true;
            return false;
        }
        /// <summary>
        /// A node is removable only when all its descendants are, checked recursively after lazy
        /// children are loaded, and when its runtime type overrides OnRemoveElement in an editable
        /// section. A node without children is judged by the override and the section alone.
        /// </summary>
        internal virtual bool IsRemoveable()
        {
            loadSubTVItems();
            foreach (CUITVItem item in Items)
            {
                if (!item.IsRemoveable())
                    return false;
            }
            MethodInfo mi = this.GetType().GetMethod("OnRemoveElement", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi.DeclaringType != typeof(CUITVItem)
                && !CUIFile.ReadOnly)
                return true;
            return false;
        }
        /// <summary>
        /// Returns whether the model element was removed; doRemove detaches the tree node only on
        /// true.
        /// </summary>
        protected virtual bool OnRemoveElement()
        {
            // overwritten by derived classes if needed
            return false;
        }
        /// <summary>
        /// The comparison ignores case and uses the invariant culture, so "Drafting" and "DRAFTING"
        /// name the same workspace.
        /// </summary>
        internal static bool workspaceExists(String name, CustomizationSection custSection)
        {
            foreach (Workspace ws in custSection.Workspaces)
            {
                if (0 == String.Compare(ws.Name, name, true, CultureInfo.InvariantCulture))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Method is expected to be overriden in derived classes for those that are renameable
        /// </summary>
        protected virtual void setNewName(String name)
        { }
        /// <summary>
        /// Gets static DropPermissionInfos array from the derived class.
        /// Keep in mind that static members are not inhereted from the base class...
        /// </summary>
        internal virtual DropPermissionInfo[] GetDropPermissionInfos()
        {
            Type type = this.GetType();

            // GetProperty without FlattenHierarchy does not return static properties declared on a
            // base class, so the loop climbs the base types itself until one declares the
            // property. Example: a node type with no table of its own falls through its bases and
            // ends at CUITVItem, whose table is null.
            PropertyInfo info = type.GetProperty("DropPermissionInfos");

            while (info == null && type.BaseType != null)
            {
                info = type.BaseType.GetProperty("DropPermissionInfos");
                type = type.BaseType;
            }
            if (info != null)
                return info.GetValue(this) as DropPermissionInfo[];

            return null;
        }
        /// <summary>
        /// Group names are upper-cased on both sides before comparing. The search goes: this file,
        /// the main file, this file's partials, then the main file's partials.
        /// </summary>
        public CustomizationSection getCustSectionByGroupName(String groupName)
        {
            if (String.IsNullOrEmpty(groupName))
                return null;

            // ToUpper uses the current culture, on the argument and on each compared name alike.
            groupName = groupName.ToUpper();
            CustomizationSection retCS = null;
            CustomizationSection mainCUIFile = Document.MainCuiFile;
            // A null MenuGroupName gives null, which never equals the upper-cased non-empty name,
            // so the search moves on.
            if (groupName == CUIFile.MenuGroupName?.ToUpper())
                retCS = CUIFile;
            else if (mainCUIFile != null && groupName == mainCUIFile.MenuGroupName?.ToUpper())
                retCS = mainCUIFile;
            else
            {
                // Partials of this section are searched before the main file's partials.
                retCS = CUIFile.getPartialCUI(groupName);
                if (retCS == null && mainCUIFile != null)
                {
                    retCS = mainCUIFile.getPartialCUI(groupName);
                    return retCS;
                }
            }
            return retCS;
        }
        /// <summary>
        /// Gives the node a child before its real children exist; loadSubTVItems clears Items,
        /// removing the placeholder, before initChildItems runs.
        /// </summary>
        internal void createPlaceholderItem()
        {
            CUIPlaceholderTVItem item = new CUIPlaceholderTVItem();
            Items.Add(item);
        }
        /// <summary>
        /// Handler for Expanded, attached by the second constructor; it forwards to loadSubTVItems
        /// only while the item is still lazy.
        /// </summary>
        internal void OnBeforeExpand(object sender, RoutedEventArgs e)
        {
            if (LazyLoad && sender == this)
            {
                loadSubTVItems();
            }
        }
        /// <summary>
        /// LazyLoad is cleared before initChildItems runs, so a call back into loadSubTVItems
        /// during the build, for example through FirstItem, does nothing. The wait cursor shows on
        /// this element while the children are built.
        /// </summary>
        internal void loadSubTVItems()
        {
            if (LazyLoad)
            {
                LazyLoad = false;
                Items.Clear();
                this.Cursor = Cursors.Wait;
                initChildItems();
                this.Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Starts with this node itself and uses IsAssignableFrom, so a subclass of ancestorType
        /// matches. Example: commandNewMenu passes ShortcutMenusTVItem to learn whether the node
        /// sits under the shortcut menus.
        /// </summary>
        protected CUITVItem GetAncestorOfType(Type ancestorType)
        {
            CUITVItem result = this;
            while (result != null)
            {
                if (ancestorType.IsAssignableFrom(result.GetType()))
                    return result;
                result = result.Parent;
            }
            return null;
        }
        /// <summary>
        /// Sets e.Effects for a drag over this node. A read-only section refuses everything, and
        /// command list data is judged by OnCommandListDragOver. For dragged tree items, the
        /// runtime type of the node under the drag point and then each of its base types is looked
        /// up in this node's drop table, and the first entry found decides. NotAllowed refuses,
        /// Brother also needs the parent's IsChildAcceptableByParent, and anything else keeps
        /// initialEffects. Other data, or no entry for any type, ends with None.
        /// </summary>
        internal virtual void TVItemDragOver(DragEventArgs e, DragDropEffects initialEffects)
        {
            if (CUIFile.ReadOnly)
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            object obj = e.Data.GetData(typeof(CommandList));
            if (obj != null)
            {
                DragDropEffects effect = initialEffects;
                OnCommandListDragOver(obj as CommandList, ref effect);
                e.Effects = effect;
                return;
            }
            else
            {
                obj = e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems));
                if (obj != null)
                {
                    MultiSelectTreeView.DragDropTVItems DDitems = (MultiSelectTreeView.DragDropTVItems)obj;
                    DropPermissionInfo[] DropPermissionInfos = GetDropPermissionInfos();
                    if (DropPermissionInfos != null)
                    {
                        Type tp = DDitems.PointOfDrag.GetType();
                        // Walking the base types lets one entry for a base class cover its
                        // subclasses, whereas IsPasteAllowed matches exact types only.
                        for (Type tpNext = tp; tpNext != null; tpNext = tpNext.BaseType)
                        {
                            // Is the item one of DragDropTVItem types allowed by this instance?
                            foreach (DropPermissionInfo di in DropPermissionInfos)
                            {
                                if (di.TreeViewItemType == tpNext)
                                {
                                    if (di.DropLocation == AllowedDropLocation.NotAllowed)
                                    {
                                        e.Effects = DragDropEffects.None;
                                    }
                                    else if (
                                        di.DropLocation == AllowedDropLocation.Brother
                                        && this.Parent != null
                                        && this.Parent is CUITVItem
                                        && !((CUITVItem)(this.Parent)).IsChildAcceptableByParent(DDitems.PointOfDrag)
                                    )
                                    {
                                        e.Effects = DragDropEffects.None;
                                    }
                                    else
                                    {
                                        e.Effects = initialEffects;
                                    }
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            e.Effects = DragDropEffects.None;
        }
        /// <summary>
        /// Accepts a command list only when this node's exact type has an entry other than
        /// NotAllowed and at least one list entry is a menu macro or a ribbon control; effect then
        /// keeps the value passed in. Every other path, including a type without an entry, sets
        /// None and requests a redraw.
        /// </summary>
        internal virtual void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            if (commandList == null || CUIFile.ReadOnly)
            {
                effect = DragDropEffects.None;
                return;
            }
            Type tp = this.GetType();
            foreach (DropPermissionInfo di in CommandListDropPermissionInfos)
            {
                if (di.TreeViewItemType == tp
                    && di.DropLocation != AllowedDropLocation.NotAllowed
                    )
                {
                    foreach (CommandListItem cmdItem in commandList)
                    {
                        if (cmdItem != null
                            && (cmdItem.IsMenuMacro
                            || cmdItem.IsRibbonControl))
                        {
                            return;
                        }
                    }
                    break;
                }
            }
            InvalidateVisual();
            effect = DragDropEffects.None;
        }
        /// <summary>
        /// Marks the item and asks for a redraw so OnRender can draw the marker. Drag events
        /// bubble, and marking this one handled keeps ancestor items from receiving it.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            mIsDragOver = true;
            InvalidateVisual();
            base.OnDragOver(e);
            e.Handled = true;
        }
        /// <summary>
        /// Clears the mark and redraws, so the marker disappears once the pointer leaves.
        /// </summary>
        protected override void OnDragLeave(DragEventArgs e)
        {
            mIsDragOver = false;
            InvalidateVisual();
            base.OnDragLeave(e);
            e.Handled = true;
        }
        /// <summary>
        /// Only the marker is cleared here; base.OnDrop is not called and the event is not marked
        /// handled, so the drop keeps routing upward.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            mIsDragOver = false;
            InvalidateVisual();
        }
        /// <summary>
        /// Draws the insertion marker only while the item is dragged over and the tree both reports
        /// effects other than None and asks for markers; a null TreeView fails the last test. Top
        /// and Bottom draw a bracket: a 1-pixel line from x = 15 to x = ActualWidth - 5, with
        /// 9-pixel ticks at both ends, at the top edge or at ActualHeight - 1. Middle draws a small
        /// filled triangle to the right of the label.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (mIsDragOver && DragDropEffects.None != TreeView?.DragDropEffects && true == TreeView?.DrawInsertionMarker)
            {
                if (MultiSelectTreeView.TVItemOverMode.Top == TreeView.CurrentItemOverMode)
                {
                    // The top bracket starts at y = -5, so it reaches above the item into the gap
                    // with the item above.
                    RectangleGeometry rGeometry = new RectangleGeometry(new Rect(15, -5, 1, 9));
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, rGeometry);
                    rGeometry = new RectangleGeometry(new Rect(15, -1, ActualWidth - 20, 1));
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, rGeometry);
                    rGeometry = new RectangleGeometry(new Rect(ActualWidth - 5, -5, 1, 9));
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, rGeometry);
                }
                else if (MultiSelectTreeView.TVItemOverMode.Bottom == TreeView.CurrentItemOverMode)
                {
                    RectangleGeometry rGeometry = new RectangleGeometry(new Rect(15, ActualHeight - 5, 1, 9));
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, rGeometry);
                    rGeometry = new RectangleGeometry(new Rect(15, ActualHeight - 1, ActualWidth - 20, 1));
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, rGeometry);
                    rGeometry = new RectangleGeometry(new Rect(ActualWidth - 5, ActualHeight - 5, 1, 9));
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, rGeometry);
                }
                else if (MultiSelectTreeView.TVItemOverMode.Middle == TreeView.CurrentItemOverMode)
                {
                    PathGeometry pathGeometry = new PathGeometry();
                    // The triangle starts 40 pixels plus the label width from the left. For a
                    // label 60 pixels wide its tip is at (100, 9) and its base runs from (105, 4)
                    // to (105, 14), so it points back at the label.
                    double xOffset = 40 + TextBlock.ActualWidth;
                    PathFigure pathFigure = new PathFigure();
                    pathFigure.StartPoint = new Point(xOffset, 9);
                    pathFigure.Segments.Add(new LineSegment(new Point(xOffset + 5, 14), true));
                    pathFigure.Segments.Add(new LineSegment(new Point(xOffset + 5, 4), true));
                    pathFigure.IsClosed = true;
                    pathFigure.IsFilled = true;
                    pathGeometry.Figures.Add(pathFigure);
                    drawingContext.DrawGeometry(SystemColors.HighlightBrush, null, pathGeometry);
                }
            }
        }
        /// <summary>
        /// TVItemDragOver asks this for Brother drops on a child of this node; the default accepts
        /// any child.
        /// </summary>
        protected virtual bool IsChildAcceptableByParent(CUITVItem childItem) { return true; }
        /// <summary>
        /// The default hooks change nothing: cloning and command drops return null and reordering
        /// returns the current Items. Derived classes override them for their own containers.
        /// </summary>
        internal virtual object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return null;
        }
        internal virtual CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return null;
        }
        internal virtual ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return Items;
        }
        internal virtual ItemCollection OnReorderingItems(CustomizationCollection items, CUITVItem insertionItem, bool insertAfter)
        {
            return Items;
        }
        /// <summary>
        /// Refreshes the labels of direct children only; deeper descendants are not visited.
        /// </summary>
        internal void updateSubItemLabels()
        {
            foreach (CUITVItem item in Items)
            {
                if (item != null)
                    item.UpdateLabel();
            }
        }
        /// <summary>
        /// Discards the children, rebuilds them with lazy loading forced off one level down, and
        /// expands the node.
        /// </summary>
        internal virtual void reInitChildItems()
        {
            Items.Clear();
            initChildItems(true);
            IsExpanded = true;
        }
        /// <summary>
        /// With forceExitLazyMode, a still-lazy node is loaded through loadSubTVItems, which calls
        /// initChildItems itself, and then each child is loaded too. Two levels are built this way
        /// while grandchildren stay lazy. Without the flag, initChildItems runs directly and the
        /// children stay as they are.
        /// </summary>
        internal void initChildItems(bool forceExitLazyMode)
        {
            if (forceExitLazyMode && LazyLoad)
                loadSubTVItems();
            else
                initChildItems();
            if (!forceExitLazyMode)
                return;
            foreach (CUITVItem item in Items)
                item.loadSubTVItems();
        }
        internal virtual void UpdateLabel()
        {
        }
        /// <summary>
        /// Derived classes override this to fill Items; the base adds nothing.
        /// </summary>
        internal virtual void initChildItems()
        { }
        /// <summary>
        /// The three parentHandle helpers hand the operation to the parent node's virtual hook.
        /// They dereference Parent, so the node must have a CUITVItem parent.
        /// </summary>
        protected ItemCollection parentHandleReordering(ArrayList items, CUITVItem insertionItem, bool insertAfter)
        {
            return Parent.OnReorderingItems(items, insertionItem, insertAfter);
        }
        internal CUITVItem parentHandleCommandListDrop(CommandListItem commandListItem, CUITVItem insertionItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroAction)
        {
            return Parent.OnCommandListDrop(commandListItem, insertionItem, overMode, macroAction);
        }
        internal object parentHandleCloning(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return Parent.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }
        /// <summary>
        /// Clones the macro into custSection. When the clone is a different object or its parent's
        /// name differs, the images named by the clone are registered with the target section as
        /// loose images taken from the source macro's section, and added to the image manager. The
        /// clone is then added to the command list control. Null input or a failed clone returns
        /// null.
        /// </summary>
        protected static MenuMacro cloneMenuMacro(CustomizationSection custSection, MenuMacro menuMacro)
        {
            if (custSection == null || menuMacro == null)
                return null;
            MenuMacro cloneMenuMacro = custSection.CloneMenuMacro(menuMacro, false);
            if (cloneMenuMacro == null)
                return null;
            if (cloneMenuMacro.Parent?.Name != menuMacro.Parent?.Name || cloneMenuMacro != menuMacro)
            {
                if (!String.IsNullOrEmpty(cloneMenuMacro.macro?.SmallImage))
                {
                    custSection.CUI?.addLooseImage(cloneMenuMacro.macro.SmallImage, menuMacro.CustomizationSection);
                    ImageManager.AddImage(cloneMenuMacro.macro.SmallImage, custSection);
                }
                if (!String.IsNullOrEmpty(cloneMenuMacro.macro?.LargeImage))
                {
                    custSection.CUI?.addLooseImage(cloneMenuMacro.macro.LargeImage, menuMacro.CustomizationSection);
                    ImageManager.AddImage(cloneMenuMacro.macro.LargeImage, custSection);
                }
            }
            CommandListInterface.AddNewMenuMacro(MainWindow.Instance?.commandListControl, custSection, cloneMenuMacro);
            return cloneMenuMacro;
        }
        internal static object getInsertionItemTag(CUITVItem insertionItem, bool insertAfter)
        {
            return getInsertionItem(insertionItem, insertAfter)?.Tag;
        }
        /// <summary>
        /// Turns a drop position into the node to insert before: the hovered node itself for a drop
        /// before it, its next sibling for a drop after it. Example: children A, B, C; dropping
        /// after B yields C, and dropping after C yields null, which callers treat as the end.
        /// </summary>
        internal static CUITVItem getInsertionItem(CUITVItem insertionItem, bool insertAfter)
        {
            if (insertionItem == null)
                return null;
            if (!insertAfter)
                return insertionItem;
            else return insertionItem.NextItem;
        }
        /// <summary>
        /// Returns the tag of the first child, or null when there are no children.
        /// </summary>
        protected static object getFirstItemTag(CUITVItem item)
        {
            if (item?.Items?.Count <= 0)
                return null;
            else return (item.Items[0] as CUITVItem)?.Tag;
        }
        /// <summary>
        /// With no hovered node, the position is the end of the list.
        /// </summary>
        internal static int getInsertionIndex(ItemCollection items, CUITVItem mouseOverTVItem)
        {
            return mouseOverTVItem?.Index ?? items.Count;
        }
        /// <summary>
        /// Moves the dragged elements within container in front of the insertion anchor, where null
        /// means the end, then reorders the child nodes to match. When the anchor is itself one of
        /// the dragged elements nothing moves, since an element cannot be placed before itself.
        /// BeginUpdate and EndUpdate bracket the move for CustomizationCollection containers. Items
        /// is returned in every case.
        /// </summary>
        internal ItemCollection reOrderingItems(CollectionBase container, ArrayList draggedItems, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            CUITVItem insertionItem = getInsertionItem(mouseOverTVItem, insertAfter);
            if (insertionItem == null || !draggedItems.Contains(insertionItem.Tag))
            {
                if (container is CustomizationCollection)
                {
                    (container as CustomizationCollection).BeginUpdate();
                }
                CUIFile.CustomizationSection.MoveItems(container, container,
                    (insertionItem != null ? insertionItem.Tag as CustomizationElement : null), draggedItems);
                if (container is CustomizationCollection)
                {
                    (container as CustomizationCollection).EndUpdate();
                }
                reOrderItem(container);
            }
            return Items;
        }
        /// <summary>
        /// Rebuilds Items in the order of items, matching each tag to the node whose Tag is the
        /// same object. Example: model order [t2, t1] with nodes [n1(t1), n2(t2)] gives [n2, n1]. A
        /// node whose tag is missing from items drops out of the tree, and a tag without a node is
        /// skipped.
        /// </summary>
        protected void reOrderItem(IList items)
        {
            ArrayList arr = new ArrayList();
            arr.AddRange(Items);
            Items.Clear();
            foreach (object tag in items)
            {
                foreach (CUITVItem item in arr)
                {
                    if (item.Tag == tag)
                    {
                        Items.Add(item);
                        break;
                    }
                }
            }
            arr.Clear();
        }
        /// <summary>
        /// Adds the specified element (toolbar or pop) to all workspaces in the cui or its parent (if main) that do not specify a reference to it.
        /// This is done to give all toolbars and pops a default (initial) association to au workspace so they will show in the treeview when a ws is clicked.
        /// When a new toolbar or pop is created via the context menu we want it added to the current (and only) workspace.
        /// </summary>
        internal void addToWorkspaces(CustomizationElement element)
        {
            if (element == null)
                return;
            CustomizationSection custSection = CUIFile;
            // When the section has a parent section, the workspaces of that parent are updated;
            // the element's own section is still passed along.
            CustomizationSection cuiToAddTo = custSection.ParentCUI != null ? custSection.ParentCUI : custSection;
            if (cuiToAddTo.ReadOnly)
                return;
            if (element is ToolPanel)       //cannot add panels to workspaces XML has checks
                return;
            Toolbar toolbar = null;
            PopMenu popMenu = null;

            // Toolbars and quick access toolbars are added directly, and pop menus only when they
            // have a PopAlias. Other element kinds change nothing, but the modified event below
            // still fires.
            if (element is Toolbar)
            {
                toolbar = element as Toolbar;
                cuiToAddTo.AddWSToolbarToAllWorkspaces(toolbar, custSection);
            }
            else if (element is PopMenu)
            {
                popMenu = element as PopMenu;
                if (popMenu.PopAlias != null)
                    cuiToAddTo.AddWSPopToAllWorkspaces(popMenu, custSection);
            }
            else if (element is QuickAccessToolbar)
            {
                QuickAccessToolbar qat = element as QuickAccessToolbar;
                cuiToAddTo.AddWSQuickAccessToolbarToAllWorkspaces(qat, custSection);
            }
            // Tells listeners that the current workspace changed.
            if (MainWindow.WSCURRENT != null)
                MainWindow.WSCURRENT.FireModifiedEvent();
        }
        /// <summary>
        /// Returns null when menus are disabled for this node. When the tree's OverrideContextMenu
        /// is set, the menu holds a single entry, enabled only for editable sections. Otherwise the
        /// derived addContextMenuItems fills the menu, and an empty result is returned as null so
        /// that no menu opens.
        /// </summary>
        public virtual ContextMenu generateContextMenu()
        {
            if (!EnableContextMenu)
                return null;
            ContextMenu cm = new ContextMenu();
            if (TreeView.OverrideContextMenu)
            {
                addEditContextMenuItem(cm, "ID_CUI3425", new RoutedEventHandler(commandExitWorkspaceMode));
                return cm;
            }
            else
            {
                addContextMenuItems(cm);
                if (cm.Items?.Count > 0)
                    return cm;
            }
            return null;
        }
        protected MenuItem addEditContextMenuItem(ContextMenu cm, String resName, RoutedEventHandler handler)
        {
            // Editing entries are enabled only when IsEditEnable holds.
            return addContextMenuItem(cm, resName, handler, IsEditEnable);
        }
        protected MenuItem addContextMenuItem(ContextMenu cm, String resName, RoutedEventHandler handler)
        {
            return addContextMenuItem(cm, resName, handler, true);
        }
        protected MenuItem addContextMenuItem(ContextMenu cm, String resName, RoutedEventHandler handler, bool enable)
        {
            return addContextMenuItemEx(cm, LocalResources.GetString(resName), handler, enable);
        }
        protected virtual void addContextMenuItems(ContextMenu cm)
        {
 
        }
        /// <summary>
        /// The handler is optional; an entry without one shows only its text.
        /// </summary>
        protected MenuItem addContextMenuItemEx(ContextMenu cm, String text, RoutedEventHandler handler, bool enable)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = text;
            if (handler != null)
                menuItem.Click += handler;
            menuItem.IsEnabled = enable;
            cm.Items.Add(menuItem);
            return menuItem;
        }
        /// <summary>
        /// A separator is added only after existing entries, so a menu never starts with one.
        /// </summary>
        protected void addContextMenuItemSeparator(ContextMenu cm)
        {
            if (cm.Items.Count > 0)
                cm.Items.Add(new Separator());
        }
        /// <summary>
        /// Duplicate and Copy appear only for node types that can be dragged, and Duplicate also
        /// needs an editable section. Paste is always listed but is enabled only when
        /// IsPasteAllowed and IsEditEnable both hold.
        /// </summary>
        protected void addContextMenuDuplicateCopyPaste(ContextMenu cm, 
                                                        bool showDuplicate = true,
                                                        bool showCopy = true,
                                                        bool showPaste = true)
        {
            addContextMenuItemSeparator(cm);
            if (IsStartDragAllowed())
            {
                if (showDuplicate)
                    addContextMenuItem(cm, "ID_CUI3410", new RoutedEventHandler(commandDuplicate), IsEditEnable);
                if (showCopy)
                    addContextMenuItem(cm, "ID_CUI3110", new RoutedEventHandler(commandCopy), true);
            }
            if (showPaste)
                addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), IsPasteAllowed() && IsEditEnable);
        }
        /// <summary>
        /// The separator is added only when both handlers are given. Remove is listed before
        /// Rename, and both are enabled only for editable sections.
        /// </summary>
        protected void addContextMenuRenameRemove(ContextMenu cm, RoutedEventHandler renameHandler, RoutedEventHandler removeHandler, bool useRemoveString, bool useSeparator = true)
        {
            if (removeHandler != null && renameHandler != null && useSeparator)
                addContextMenuItemSeparator(cm);
            if (removeHandler != null)
                if (useRemoveString)
                    addContextMenuItem(cm, "ID_CUI3404", removeHandler, IsEditEnable);
                else
                    addContextMenuItem(cm, "ID_CUI3404", removeHandler, IsEditEnable);
            if (renameHandler != null)
                addContextMenuItem(cm, "ID_CUI3403", renameHandler, IsEditEnable);
        }
        /// <summary>
        /// Find is always enabled; Replace depends on the host control and on IsEditEnable.
        /// </summary>
        protected void addContextMenuFindReplace(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addContextMenuItem(cm, "CM_Find", new RoutedEventHandler(commandFind));
            CustomizeTreeViewControl ctvc = TreeView.Parent as CustomizeTreeViewControl;
            if (ctvc != null) // trees like the popoutSourceTree should not be allowed to replace
                addContextMenuItem(cm, "CM_Replace", new RoutedEventHandler(commandReplace), IsEditEnable);
        }
        /// <summary>
        /// Replaces the shared copy list with the tree's selection, in the order given by
        /// GetOrderedSelection.
        /// </summary>
        internal void commandCopy(object sender, EventArgs e)
        {
            MainWindow.Instance.CopiedItems.Clear();
            MainWindow.Instance.CopiedItems.AddRange(TreeView.GetOrderedSelection());
        }
        /// <summary>
        /// A DuplicateContainerException from the paste is swallowed, so the paste just ends.
        /// </summary>
        internal virtual void commandPaste(object sender, EventArgs e)
        {
            try
            {
                doPaste(sender, e, false);
            }
            catch (DuplicateContainerException) { }
        }
        /// <summary>
        /// Duplicate goes through the same shared copy list, so it replaces anything copied
        /// earlier.
        /// </summary>
        internal void commandDuplicate(object sender, EventArgs e)
        {
            MainWindow.Instance.CopiedItems.Clear();
            MainWindow.Instance.CopiedItems.AddRange(TreeView.GetOrderedSelection());
            TreeView.duplicateTreeViewItem(MainWindow.Instance.CopiedItems);
        }
        internal void commandRename(object sender, EventArgs e)
        {
            doRename();
        }
        /// <summary>
        /// The type of the first selected node picks the two flags passed to RemoveSelectedTVItems,
        /// which then acts on the whole selection.
        /// </summary>
        protected virtual void commandRemove(object sender, EventArgs e)
        {
            if (TreeView?.SelectedItems == null || TreeView.SelectedItems.Count <= 0)
                return;
            CUITVItem item = (TreeView.SelectedItems as ArrayList)[0] as CUITVItem;
            if (item is MenuTVItem || item is MenusTVItem || item is SubMenuTVItem)
                TreeView.RemoveSelectedTVItems(true, false);
            else if (item is MenuItemTVItem || item is ToolbarItemTVItem || item is PanelItemTVItem || item is LispFileTVItem)
                TreeView.RemoveSelectedTVItems(false, true);
            else
                TreeView.RemoveSelectedTVItems(false, false);
        }
        protected void commandFind(object sender, EventArgs e)
        {
            MainWindow.Instance?.doFindReplace(TreeView, false);
        }
        protected void commandReplace(object sender, EventArgs e)
        {
            MainWindow.Instance?.doFindReplace(TreeView, true);
        }
        public void commandExitWorkspaceMode(object sender, EventArgs e)
        {
            MainWindow.Instance?.ExitCustomizeWorkspaceMode();
        }
        protected void commandRemoveFromWS(object sender, EventArgs e)
        {
            TreeView?.RemoveSelectedTVItems(true, false);
        }
        /// <summary>
        /// The handlers below create the model element and its node through a create or add helper,
        /// then call afterNew to select the node and, unless told otherwise, start renaming.
        /// </summary>
        protected void commandNewQATToolbar(object sender, EventArgs e)
        {
            QATToolbarTVItem qatToolbarTVItem = createNewQATToolbar(false);
            qatToolbarTVItem?.afterNew();
        }
        protected void commandNewToolbar(object sender, EventArgs e)
        {
            ToolbarTVItem toolbarTVItem = createNewToolbar(false);
            toolbarTVItem?.afterNew();
        }
        /// <summary>
        /// Loads this node's children before looking up the ribbon panels node. The new panel
        /// source receives one initial row, mSetTitleToo is set before renaming starts, and the
        /// node is expanded.
        /// </summary>
        protected void commandNewRibbonPanel(object sender, EventArgs e)
        {
            loadSubTVItems();
            CUITVItem parent = getRibbonPanelsTVItem();
            if (parent != null)
            {
                RibbonPanelSourceTVItem tvItem = parent.createNewRibbonPanel();
                if (tvItem != null)
                {
                    tvItem.createNewRibbonRow();
                    tvItem.mSetTitleToo = true;
                    tvItem.afterNew(doExpand: true);
                }
            }
        }
        /// <summary>
        /// New rows are selected without starting a rename.
        /// </summary>
        protected void commandNewRibbonRow(object sender, EventArgs e)
        {
            RibbonRowTVItem rowTVItem = createNewRibbonRow();
            rowTVItem?.afterNew(doRename: false);
        }
        /// <summary>
        /// A new sub-panel gets one row of its own, is expanded, and is not renamed.
        /// </summary>
        protected void commandNewRibbonSubPanel(object sender, EventArgs e)
        {
            RibbonRowPanelTVItem rowPanelTVItem = createNewRibbonRowPanel();
            rowPanelTVItem?.createNewRibbonRow();
            rowPanelTVItem?.afterNew(doExpand: true, doRename: false);
        }
        /// <summary>
        /// Works from a row node or from a direct child of one.
        /// </summary>
        protected void commandNewRibbonFlyout(object sender, EventArgs e)
        {
            RibbonRowTVItem parent = this as RibbonRowTVItem;
            if (parent == null)
                parent = Parent as RibbonRowTVItem;
            if (parent != null)
            {
                RibbonSplitButtonTVItem splitButtonTVItem = addRibbonFlyout(parent, this);
                splitButtonTVItem.afterNew();
            }
        }
        /// <summary>
        /// The node's position decides the kind: under a ShortcutMenusTVItem the new menu is a
        /// shortcut menu, elsewhere a regular one.
        /// </summary>
        protected virtual void commandNewMenu(object sender, EventArgs e)
        {
            createNewMenu(GetAncestorOfType(typeof(ShortcutMenusTVItem)) != null);
        }
        protected void commandNewShortcutMenu(object sender, EventArgs e)
        {
            createNewMenu(true);
        }
        protected void commandNewPanel(object sender, EventArgs e)
        {
            PanelTVItem panelTVItem = createNewPanel();
            panelTVItem?.afterNew();
        }
        /// <summary>
        /// Climbs from this node, itself included, to the nearest quick access toolbar node and
        /// adds the flyout there; the QAT collection is marked modified only when a node was
        /// created.
        /// </summary>
        protected void commandNewQATToolbarFlyout(object sender, EventArgs e)
        {
            QATToolbarTVItem parentItem = null;
            CUITVItem item = this;
            while (item != null)
            {
                parentItem = item as QATToolbarTVItem;
                if (parentItem != null)
                    break;
                item = item.Parent;
            }
            if (parentItem != null)
            {
                RibbonSplitButtonTVItem splitButtonTVItem = addQATToolbarFlyout(parentItem, this);
                if (splitButtonTVItem != null)
                {
                    CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.QuickAccessToolbars);
                    splitButtonTVItem?.afterNew();
                }
            }
        }
        protected void commandNewRibbonItemSeparator(object sender, EventArgs e)
        {
            RibbonItemSeparatorTVItem separatorTVItem = addRibbonItemSeparator(this, this);
            separatorTVItem?.afterNew(doRename: false);
        }
        protected void commandNewDoubleClickAction(object sender, EventArgs e)
        {
            DoubleClickActionTVItem tvItem = createNewDoubleClickAction();
            tvItem?.afterNew();
        }
        /// <summary>
        /// Copies the selected toolbars or panels into the ribbon panels of the main file, and only
        /// on the main CUI tab. From the main file node it finds the child whose header equals
        /// localized ID_INFO3015, loads it, and takes its child whose header equals localized
        /// IDS_PANEL as the paste target. Matching uses localized header text, so it follows the
        /// current resource language. Nothing is pasted when a step finds nothing.
        /// </summary>
        protected void commandCopyToRibbonPanels(object sender, EventArgs e)
        {
            Mouse.SetCursor(Cursors.Wait);
            if (ItemType != TreeViewItemType.ToolBar && ItemType != TreeViewItemType.Panel)
                return;
            MainWindow mWnd = MainWindow.Instance;
            MainWindow.Instance.CopiedItems.Clear();
            MainWindow.Instance.CopiedItems.AddRange(TreeView.GetOrderedSelection());
            if (MainWindow.Instance.CopiedItems.Count == 0)
                return;
            CUITabIndex index = mWnd.SelectedTab;
            MultiSelectTreeView uiElements = null;
            if (index == CUITabIndex.MainCUI)
                uiElements = mWnd?.CustomizeTreeView?.TreeView;
            else
                return;

            if (uiElements == null)
                return;

            CUITVItem pasteItem = null;
            if (index == CUITabIndex.MainCUI)
            {
                if (uiElements.Items.Count == 0)
                    return;

                MainCUIFileTVItem mainCUIFile;
                mainCUIFile = uiElements.Items[0] as MainCUIFileTVItem;
                if (mainCUIFile == null)
                    return;

                foreach (CUITVItem treeViewItem in mainCUIFile.Items)
                {
                    if (String.Equals(treeViewItem.Header.ToString(), LocalResources.GetString("ID_INFO3015")))
                    {
                        treeViewItem.loadSubTVItems();
                        foreach (CUITVItem treeViewInterfaceItem in treeViewItem.Items)
                        {
                            if (String.Equals(treeViewInterfaceItem.Header.ToString(), LocalResources.GetString("IDS_PANEL")))
                            {
                                pasteItem = treeViewInterfaceItem;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            if (pasteItem != null)
            {
                uiElements.pasteTreeViewItem(MainWindow.Instance.CopiedItems, pasteItem);
            }
            Mouse.SetCursor(Cursors.Arrow);
            return;
        }
        /// <summary>
        /// Pastes the shared copy list, and only its first entry decides which path runs. Command
        /// entries are gathered into a CommandList and dropped on this node, with the over mode set
        /// so they land inside it (Middle) or beside it (Bottom, when bOnParent). Copied tree nodes
        /// are pasted into this node, or into its parent next to this node when bOnParent is set.
        /// </summary>
        protected void doPaste(object sender, EventArgs e, bool bOnParent)
        {
            if (MainWindow.Instance?.CopiedItems == null || MainWindow.Instance.CopiedItems.Count == 0)
                return;

            if (MainWindow.Instance.CopiedItems[0] is CommandListItem)
            {
                CommandList cmdList = new CommandList();
                foreach (CommandListItem item in MainWindow.Instance.CopiedItems)
                {
                    cmdList.Add(item);
                }
                // The commands go beside this item or into it, as copied nodes do.
                TreeView.CurrentItemOverMode = bOnParent ? MultiSelectTreeView.TVItemOverMode.Bottom : MultiSelectTreeView.TVItemOverMode.Middle;
                TreeView.DropCommandItems(this, cmdList);
            }
            if (MainWindow.Instance.CopiedItems[0] is CUITVItem)
            {
                if (bOnParent)
                    TreeView.pasteTreeViewItem(Parent, MainWindow.Instance.CopiedItems, this);
                else
                    TreeView.pasteTreeViewItem(MainWindow.Instance.CopiedItems, this);
            }
        }
        /// <summary>
        /// Starts the shared timer with a 300 ms default; when it ticks, endDoRenameTimer opens the
        /// editor.
        /// </summary>
        internal void startDoRenameTimer(int milliseconds = 300)
        {
            mRenameTimer.Interval = TimeSpan.FromMilliseconds(milliseconds);
            mRenameTimer.Tick += endDoRenameTimer;
            mRenameTimer.Start();
        }
        /// <summary>
        /// The timer is stopped and the handler removed first, so each start leads to one rename.
        /// </summary>
        internal void endDoRenameTimer(object sender, EventArgs e)
        {
            stopTimer();
            doRename();
        }
        internal void stopTimer()
        {
            mRenameTimer.Tick -= endDoRenameTimer;
            mRenameTimer.Stop();
        }
        /// <summary>
        /// Switches the label to an editor. The TextBox gets the current name, fully selected, and
        /// keyboard focus; its focus-loss and key handlers are attached; and dragging in the main
        /// tree is turned off until renameDone. Nothing happens unless both template parts exist
        /// and the item is in the selection.
        /// </summary>
        internal void doRename()
        {
            if (TextBlock == null || TextBox == null || !IsInSelectedItems)
                return;
            // Header is set to the editable name, which getName may return differently from the
            // label.
            TextBox.Text = getName();
            Header = TextBox.Text;
            TextBlock.Visibility = Visibility.Collapsed;
            TextBox.Visibility = Visibility.Visible;
            TextBox.Focus();
            TextBox.SelectAll();
            TextBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(textBoxLostKeyboardFocus);
            TextBox.PreviewKeyDown += new KeyEventHandler(textBoxPreviewKeyDown);
            if (MainWindow.Instance?.customizeTreeViewControl?.TreeView != null)
                MainWindow.Instance.customizeTreeViewControl.TreeView.AllowDrag = false;
        }
        /// <summary>
        /// The default editable name is the header text; derived classes may return another name.
        /// </summary>
        protected virtual String getName()
        {
            return Header?.ToString();
        }
        /// <summary>
        /// Undoes doRename. Removing a newly created delegate works because delegates to the same
        /// method and target compare equal. The editor is hidden, the label shown again, and
        /// dragging in the main tree re-enabled.
        /// </summary>
        private void renameDone()
        {
            if (TextBlock == null || TextBox == null)
                return;
            TextBox.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(textBoxLostKeyboardFocus);
            TextBox.PreviewKeyDown -= new KeyEventHandler(textBoxPreviewKeyDown);
            TextBox.Visibility = Visibility.Collapsed;
            TextBlock.Visibility = Visibility.Visible;
            MainWindow.Instance.customizeTreeViewControl.TreeView.AllowDrag = true;
        }
        /// <summary>
        /// Commits the edit after closing the editor. An unchanged name, also after trimming, only
        /// refreshes the label, and an empty name shows a message and reopens the editor. Workspace
        /// names containing any listed character or longer than 255 characters are refused the same
        /// way. A name used by a sibling, per brotherExist, is refused unless it differs from the
        /// header only in case, for example "Panel1" to "PANEL1". Otherwise setNewName stores it,
        /// and an exception from it is shown while the label is restored.
        /// </summary>
        private void textBoxLostKeyboardFocus(object sender, RoutedEventArgs e)
        {
            renameDone();
            String name = TextBox?.Text;
            if (name == getName() || name?.Trim() == getName())
            {
                UpdateLabel();
                e.Handled = true;
                return;
            }
            if (name != null)
                name = name.Trim();
            if (!String.IsNullOrEmpty(name))
            {
                if (this is WorkspaceTVItem)
                {
                    if (name.IndexOfAny(new char[] { '<', '>', '/', '\\', '"', ':', ';', '?', '*', '|', ',', '=', '`' }) != -1
                        || name.Length > 255)
                    {
                        MainWindow.ShowAlert(LocalResources.GetString("ID_CUI_RENAMEWSPACE_MESSAGE"));
                        doRename();
                        e.Handled = true;
                        return;
                    }
                }

                if (!brotherExist(name) ||
                    0 == String.Compare(name, Header.ToString(), true, CultureInfo.InvariantCulture))
                {
                    try
                    {
                        // setNewName runs before Header and UpdateLabel, so a throwing setter
                        // leaves the header unchanged.
                        setNewName(name);
                        Header = name;
                        UpdateLabel();
                        if (Tag is ElementBase)
                            ((ElementBase)Tag).SetIsModified();
                        MainWindow.Instance.CustPagePropertyControl.Refresh();
                    }
                    catch (Exception ex)
                    {
                        UpdateLabel();
                        MainWindow.ShowAlert(ex.Message);
                    }
                }
                else
                {
                    UpdateLabel();
                    String s = LocalResources.GetString("IDS_CUI_NAME_IS_IN_USE");
                    // The localized message is formatted with the rejected name as its first
                    // argument.
                    s = String.Format(s, name);
                    System.Windows.Forms.MessageBox.Show(s, LocalResources.GetString("IDS_CUI_NAME_ALREADY_EXISTS"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    doRename();
                }
            }
            else
            {
                UpdateLabel();
                System.Windows.Forms.MessageBox.Show(LocalResources.GetString("ID_CUI3554"), LocalResources.GetString("ID_CUI3553"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                // The item is selected again before the editor reopens.
                IsSelected = true;
                doRename();
            }
            e.Handled = true;
        }
        /// <summary>
        /// Enter commits through the same path as losing focus. renameDone detaches the focus
        /// handler first, so the later real focus loss does not commit a second time. Escape closes
        /// the editor without calling setNewName, restores the label and returns focus to the item.
        /// The focus handler is already detached by then, so nothing is committed.
        /// </summary>
        private void textBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter
                || e.Key == System.Windows.Input.Key.Return)
                textBoxLostKeyboardFocus(sender, e);
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                renameDone();
                UpdateLabel();
                this.Focus();
            }
        }
        /// <summary>
        /// Removes descendants depth-first before this node. When a child is removed the list
        /// shrinks and i stays on the next one; a child that stays is stepped over. Example:
        /// children A, B, C where B is not removable: A goes, B stays and i becomes 1, then C goes,
        /// leaving [B]. This node's own removal is attempted anyway, and its result is returned.
        /// </summary>
        public bool doRemoveTree()
        {
            if (CUIFile.ReadOnly)
                return false;
            int i = 0;
            while (Items.Count > i)
            {
                if (!((CUITVItem)Items[i]).doRemoveTree())
                    i++;
            }
            return doRemove();
        }
        /// <summary>
        /// Nothing happens in a read-only section or when OnRemoveElement reports no removal. On
        /// success the element is marked modified, the LISP file collection is flagged for LISP
        /// file nodes, and the node is taken out of its parent's items.
        /// </summary>
        public bool doRemove()
        {
            if (CUIFile.ReadOnly)
                return false;
            if (OnRemoveElement())
            {
                if (Tag is ElementBase)
                    ((ElementBase)Tag).SetIsModified();
                if (ItemType == TreeViewItemType.LispFile)
                    CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.LispFiles);
                if (base.Parent != null)
                    (base.Parent as CUITVItem).Items.Remove(this);
                return true;
            }
            return false;
        }
        /// <summary>
        /// for items we just added to the tree via commandNew //also for items added to workspace via afterAddToWorkspace() or copy action
        /// bring/select into view, expand and/or start the rename process
        /// </summary>
        internal void afterNew(bool doExpand = false, bool doRename = true)
        {
            // Always selects the node; renaming is on and expanding off unless the caller says
            // otherwise.
            BringIntoView(true, doRename, doExpand);
        }
        /// <summary>
        /// Builds a new quick access toolbar and appends its node after the last child of the QAT
        /// collection node. When the ribbon reports a current QAT, each of its items whose Id
        /// passes a substring test against the space-separated list is copied in as a standard
        /// item. The node's children are built before it is returned.
        /// </summary>
        internal QATToolbarTVItem createNewQATToolbar(bool hide)
        {
            CustomizationSection custSection = CUIFile;
            CUITVItem parent = getQATToolbarsTVItem();
            parent.loadSubTVItems();
            QuickAccessToolbar tb = new QuickAccessToolbar(custSection.MenuGroup);
            if (tb == null)
                return null;
            if (EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.NonZeroDocQAT != null)
            {
                foreach (EvnoTec.Windows.RibbonItem item in EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.NonZeroDocQAT)
                {
                    if ((item != null)
                        && ("ID_QTNew ID_QTOpen ID_QTSave ID_QTUndo ID_QTRedo ID_QTPrint".Contains(item.Id)))
                    {
                        QuickAccessToolbarStandardItem button = new QuickAccessToolbarStandardItem(tb);
                        button.Id = item.Id;
                        button.Text = item.Text;
                        tb.RibbonItems?.Add(button);
                    }
                }
            }
            QATToolbarTVItem newQatTVItem = new QATToolbarTVItem(tb, custSection);
            ItemCollection items = parent.Items;
            insertAfterTVItem(items, newQatTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            newQatTVItem.initChildItems();
            return newQatTVItem;
        }
        /// <summary>
        /// With hide set, the toolbar is Hidden and not added to workspaces, which addToolbarFlyout
        /// uses for a flyout's own toolbar; otherwise it is NotVisible and added to the workspaces.
        /// A new toolbar has no children to load, so its node starts non-lazy, and it is appended
        /// last.
        /// </summary>
        internal ToolbarTVItem createNewToolbar(bool hide)
        {
            CustomizationSection custSection = CUIFile;
            CUITVItem parent = getToolbarsTVItem();
            parent.loadSubTVItems();
            Toolbar tb = new Toolbar(custSection.MenuGroup);
            tb.ToolbarVisible = (hide ? ToolbarVisible.Hidden : ToolbarVisible.NotVisible);
            if (tb == null)
                return null;
            if (!hide)
                addToWorkspaces(tb);
            ToolbarTVItem newTbTVItem = new ToolbarTVItem(tb, custSection);
            newTbTVItem.LazyLoad = false;
            ItemCollection items = parent.Items;
            insertAfterTVItem(items, newTbTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            return newTbTVItem;
        }
        /// <summary>
        /// Picks the first free name made of the localized IDS_PANEL text and a number counting up
        /// from 1, checked case-insensitively against the headers of the panels node's children.
        /// Example: with Panel1 and Panel2 present, num goes 1, 2, 3 and the new panel is Panel3.
        /// The panel source is added to the ribbon root and its node appended last.
        /// </summary>
        internal RibbonPanelSourceTVItem createNewRibbonPanel()
        {
            CUITVItem parent = getRibbonPanelsTVItem();
            bool exists = true;
            String intPanelName = null, strPanelName = LocalResources.GetString("IDS_PANEL");
            int num = 1;
            while (exists)
            {
                intPanelName = strPanelName + num;
                exists = parent.itemExist(intPanelName);
                num++;
            }
            RootRibbonPanelsTVItem tParent = getRibbonPanelsTVItem() as RootRibbonPanelsTVItem;
            if (tParent == null)
                return null;
            RibbonPanelSource rps = new RibbonPanelSource(CUIFile.MenuGroup.RibbonRoot);
            if (rps == null)
                return null;
            rps.Text = rps.Name = intPanelName;
            CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources.Add(rps);
            ItemCollection items = tParent.Items;
            RibbonPanelSourceTVItem newRpsTVItem = new RibbonPanelSourceTVItem(rps, CUIFile);
            newRpsTVItem.Header = intPanelName;
            insertAfterTVItem(items, newRpsTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            return newRpsTVItem;
        }
        /// <summary>
        /// Finds the container for a new row: this node when it is a panel source or row panel, the
        /// direct parent for a row or slide-out separator, otherwise Parent. Returns null when none
        /// of these is a panel source or row panel, or when the row panel has no model element. The
        /// row is appended to the model, its node appended last, and the row labels renumbered.
        /// </summary>
        internal RibbonRowTVItem createNewRibbonRow()
        {
            ItemCollection items = null;
            RibbonPanelSourceTVItem rpsTVItem = this as RibbonPanelSourceTVItem;
            RibbonRowPanelTVItem rpTVItem = this as RibbonRowPanelTVItem;
            RibbonRowTVItem rrTVItem = this as RibbonRowTVItem;
            RibbonPanelSlideoutSeparatorTVItem rpSoTVItem = this as RibbonPanelSlideoutSeparatorTVItem;
            if (rrTVItem != null || rpSoTVItem != null)
            {
                rpsTVItem = base.Parent as RibbonPanelSourceTVItem;
                if (rpsTVItem == null)
                    rpTVItem = base.Parent as RibbonRowPanelTVItem;
            }
            if (rpsTVItem == null && rpTVItem == null)
            {
                rpsTVItem = Parent as RibbonPanelSourceTVItem;
                if (rpsTVItem == null)
                    rpTVItem = Parent as RibbonRowPanelTVItem;
            }
            if (rpsTVItem == null && rpTVItem == null)
                return null;
            RibbonItem parentRibbonItem = null;
            if (rpsTVItem != null)
                parentRibbonItem = rpsTVItem.PanelSource;
            else if (rpTVItem != null)
                parentRibbonItem = rpTVItem.RowPanel;
            RibbonRow row = new RibbonRow(parentRibbonItem);
            if (row == null)
                return null;
            RibbonRowTVItem newRowTVItem = new RibbonRowTVItem(row, CUIFile);
            if (newRowTVItem == null)
                return null;
            if (rpsTVItem != null)
            {
                rpsTVItem.PanelSource.Items.Add(row);
                items = rpsTVItem.Items;
            }
            if (rpTVItem != null)
            {
                if (rpTVItem.RowPanel == null)
                    return null;
                rpTVItem.RowPanel.Items.Add(row);
                items = rpTVItem.Items;
            }
            insertAfterTVItem(items, newRowTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            RibbonPanelSourceTVItem.UpdateRowLabels(items);
            return newRowTVItem;
        }
        /// <summary>
        /// Only a row node can host a new row panel. The node is appended last and named from
        /// localized ID_MENU0035, a space, and the number of row and fold panels among the row's
        /// children, the new one included. Example: a row already holding one row panel and one
        /// fold panel gives the text followed by 3. The loop casts every child to
        /// CUIContainerTVItem.
        /// </summary>
        internal RibbonRowPanelTVItem createNewRibbonRowPanel()
        {
            RibbonRowTVItem parent = this as RibbonRowTVItem;
            if (parent == null)
                return null;
            parent.loadSubTVItems();
            RibbonRowPanel rowPanel = new RibbonRowPanel(parent.Row);
            parent.Row.Items.Add(rowPanel);
            ItemCollection items = parent.Items;
            RibbonRowPanelTVItem newRowPanelTVItem = new RibbonRowPanelTVItem(rowPanel, CUIFile);
            insertAfterTVItem(items, newRowPanelTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            int i = 0;
            foreach (CUIContainerTVItem itt in items)
            {
                if (itt is RibbonFoldPanelTVItem || itt is RibbonRowPanelTVItem)
                    i++;
            }
            String newNameOrTitle = LocalResources.GetString("ID_MENU0035") + " ";
            rowPanel.Text = newNameOrTitle = newNameOrTitle + i;
            newRowPanelTVItem.Header = newNameOrTitle;
            newRowPanelTVItem.setNewName(newNameOrTitle);

            return newRowPanelTVItem;
        }
        /// <summary>
        /// Works like createNewRibbonRowPanel, but the name is localized IDS_ITERATION_PANEL with
        /// the number appended directly, without a space.
        /// </summary>
        internal RibbonFoldPanelTVItem createNewRibbonFoldPanel()
        {
            RibbonRowTVItem parent = this as RibbonRowTVItem;
            if (parent == null)
                return null;
            parent.loadSubTVItems();
            RibbonFoldPanel foldPanel = new RibbonFoldPanel(parent.Row);
            parent.Row.Items.Add(foldPanel);
            ItemCollection items = parent.Items;
            RibbonFoldPanelTVItem newFoldPanelTVItem = new RibbonFoldPanelTVItem(foldPanel, CUIFile);
            insertAfterTVItem(items, newFoldPanelTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            //count the number of panels -- not slide out separators or items (row) but panels (rowpanel)
            int i = 0;
            foreach (CUIContainerTVItem itt in items)
            {
                if (itt is RibbonFoldPanelTVItem || itt is RibbonRowPanelTVItem)
                    i++;
            }
            String newNameOrTitle = LocalResources.GetString("IDS_ITERATION_PANEL");
            foldPanel.Text = newNameOrTitle = newNameOrTitle + i;
            newFoldPanelTVItem.Header = newNameOrTitle;
            newFoldPanelTVItem.setNewName(newNameOrTitle);

            return newFoldPanelTVItem;
        }
        /// <summary>
        /// Regular menus are added to the workspaces, shortcut menus are not. The parent list is
        /// loaded and expanded before the new node is appended last and renamed.
        /// </summary>
        protected void createNewMenu(bool shortcut)
        {
            CustomizationSection custSection = CUIFile;
            MenuTVItem result = null;
            CUITVItem parent = null;
            if (shortcut)
            {
                parent = getShortcutMenusTVItem();
                parent.loadSubTVItems();
                PopMenu subMenu = custSection.CreateShortcutMenu();
                if (subMenu == null)
                    return;
                result = new ShortcutMenuTVItem(subMenu, custSection);
            }
            else
            {
                parent = getMenusTVItem();
                parent.loadSubTVItems();
                PopMenu subMenu = custSection.CreatePopMenu(true);
                if (subMenu == null)
                    return;
                addToWorkspaces(subMenu);
                result = new MenuTVItem(subMenu, custSection);
            }
            parent.IsExpanded = true;
            ItemCollection items = parent.Items;
            insertAfterTVItem(items, result, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            result?.afterNew();
        }
        /// <summary>
        /// The panel is created in the panel set together with its own ToolPanel and a ToolPanelRef
        /// at the default position. The node's children are built before it is appended last.
        /// </summary>
        internal PanelTVItem createNewPanel()
        {
            loadSubTVItems();
            CUITVItem parent = getPanelsTVItem();
            parent.loadSubTVItems();
            Panel panel = new Panel(((PanelsTVItem)parent).PanelSet);

            if (panel == null)
                return null;
            ToolPanel toolpanel = new ToolPanel(CUIFile.MenuGroup);
            ToolPanelRef pr = new ToolPanelRef(toolpanel, panel, PanelPosition.Default);

            addToWorkspaces(panel);
            PanelTVItem newPanelTVItem = new PanelTVItem(panel, CUIFile);
            newPanelTVItem.initChildItems();

            ItemCollection items = parent.Items;
            insertAfterTVItem(items, newPanelTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);

            return newPanelTVItem;
        }
        /// <summary>
        /// The node is appended last; no workspace is changed.
        /// </summary>
        private DoubleClickActionTVItem createNewDoubleClickAction()
        {
            CUITVItem parent = getDoubleClickActionsTVItem();
            parent.loadSubTVItems();
            CustomizationSection custSection = CUIFile;
            MenuGroup mg = custSection.MenuGroup;
            DoubleClickAction dca = new DoubleClickAction(custSection.MenuGroup);
            DoubleClickActionTVItem newDoubleClickActionTVItem = new DoubleClickActionTVItem(dca, custSection);
            ItemCollection items = parent.Items;
            int count = items.Count;
            insertAfterTVItem(items, newDoubleClickActionTVItem, (count == 0 ? null : items[count - 1] as CUITVItem));

            return newDoubleClickActionTVItem;
        }
        /// <summary>
        /// The split button's text is localized ID_MENU0008. Its node is appended after the last
        /// child, the button appended to the toolbar's items, and the parent expanded.
        /// </summary>
        internal RibbonSplitButtonTVItem addQATToolbarFlyout(CUITVItem parent, CUITVItem insertAfter)
        {
            ItemCollection items = null;
            QATToolbarTVItem qatItem = parent as QATToolbarTVItem;
            if (qatItem == null)
                return null;
            qatItem.loadSubTVItems();
            RibbonSplitButton splitButton = new RibbonSplitButton(qatItem.QATToolbar);
            if (splitButton == null)
                return null;
            splitButton.Text = LocalResources.GetString("ID_MENU0008");
            RibbonSplitButtonTVItem newSplitButtonTVItem = new RibbonSplitButtonTVItem(splitButton, CUIFile);
            items = parent.Items;
            insertAfterTVItem(items, newSplitButtonTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            qatItem.QATToolbar.RibbonItems.Add(splitButton);
            parent.IsExpanded = true;
            return newSplitButtonTVItem;
        }
        /// <summary>
        /// Creates a hidden toolbar to hold the flyout's items, then a ToolbarFlyout that refers to
        /// it and sits in the host toolbar before the item following insertAfter. The tree node is
        /// not inserted here: it is looked up by tag among the host node's children, and afterNew
        /// runs only if it is found.
        /// </summary>
        internal void addToolbarFlyout(CUITVItem cUITVItem, CUITVItem insertAfter)
        {
            ToolbarTVItem tbTVItem = cUITVItem as ToolbarTVItem;
            ToolbarFlyoutTVItem flydTVItem = cUITVItem as ToolbarFlyoutTVItem;
            Toolbar tbTag = null;
            if (tbTVItem != null)
                tbTag = tbTVItem.Toolbar;
            if (flydTVItem != null)
                tbTag = flydTVItem.Toolbar;
            if (tbTag != null)
            {
                ToolbarTVItem newTbTVItem = createNewToolbar(true);

                CustomizationSection custSection = CUIFile;
                ToolbarItemBase toolbarItemTag = getInsertionItemTag(insertAfter, true) as ToolbarItemBase;
                // if -1 the item will get inserted at the end of the items
                int index = tbTag.ToolbarItems.IndexOf(toolbarItemTag);
                Toolbar tb = newTbTVItem.Tag as Toolbar;
                ToolbarFlyout flydItem = new ToolbarFlyout(tb.Name, tb.Description, tb.CustomizationSection.MenuGroupName, tb.Aliases[0], tbTag, index);
                CUITVItem item = cUITVItem.TreeView.FindTreeViewItemByTag(flydItem, cUITVItem.Items);
                item?.afterNew();
            }
        }
        /// <summary>
        /// Adds a row break to the tool panel right after the break found for insertAfter -
        /// rowModifier, then inserts the row node. Example: insertAfter 2 with rowModifier 0
        /// creates a node whose first constructor argument is 3. It is inserted at tree index 2 for
        /// the upper panel or 3 for the lower one, and UpdateRowIndex then receives the new node
        /// and 1.
        /// </summary>
        internal PanelRowTVItem addPanelRow(ToolPanel toolPanel, PanelTVItem parent, int insertAfter, bool isUpperPanel, int rowModifier)
        {
            int RowbreakIndex = toolPanel.indexOfRowBreak(insertAfter - rowModifier) + 1;

            ToolbarButton newRowbreak = new ToolbarButton(toolPanel, RowbreakIndex);
            newRowbreak.IsRowBreak = true;
            //when adding we have to set rowModifier at a certan value, because the toolPanel does not know about the uppePanel,
            //tooBar rows are flushed to the left and if two rows are next to hone another then the first has to be index ==2 not index == 0
            PanelRowTVItem newPanelRowTVItem = new PanelRowTVItem(insertAfter + 1 - rowModifier, rowModifier, CUIFile, toolPanel, isUpperPanel);
            // if inserting on the lowwerpanel then increase the treview index by one to add after
            if (!isUpperPanel)
                insertAfter++;
            parent.Items.Insert(insertAfter, newPanelRowTVItem);
            parent.UpdateRowIndex(newPanelRowTVItem, 1);
            newPanelRowTVItem.afterNew(doRename: false);
            return newPanelRowTVItem;
        }
        /// <summary>
        /// The split button and its node are added at the end of the row. The header comes from
        /// localized ID_MENU0008 and is copied into the button text.
        /// </summary>
        internal RibbonSplitButtonTVItem addRibbonFlyout(CUITVItem parent, CUITVItem insertAfter)
        {
            ItemCollection items = null;
            RibbonRowTVItem rrTVItem = parent as RibbonRowTVItem;
            if (rrTVItem == null)
                return null;
            rrTVItem.loadSubTVItems();
            RibbonSplitButton splitButton = new RibbonSplitButton(rrTVItem.Row);
            rrTVItem.Row.Items.Add(splitButton);
            RibbonSplitButtonTVItem newSplitButtonTVItem = new RibbonSplitButtonTVItem(splitButton, CUIFile);
            items = parent.Items;
            newSplitButtonTVItem.Header = LocalResources.GetString("ID_MENU0008");
            splitButton.Text = newSplitButtonTVItem.Header.ToString();
            parent.IsExpanded = true;
            insertAfterTVItem(items, newSplitButtonTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            return newSplitButtonTVItem;
        }
        /// <summary>
        /// The flyout is placed in the tool panel before the item following insertAfter, or at the
        /// index of this row's break when there is no such item. A new ToolPanel is created for the
        /// flyout's content and tied to it by alias and name. The node is inserted right after
        /// insertAfter.
        /// </summary>
        internal PanelFlyoutTVItem addPanelFlyout(CUITVItem parent, CUITVItem insertAfter)
        {
            PanelRowTVItem prTVItem = parent as PanelRowTVItem;
            if (prTVItem == null)
                return null;
            object insertionItemTag = getInsertionItemTag(insertAfter, true);
            int index;
            if (insertionItemTag != null)
                index = prTVItem.ToolPanel.ToolbarItems.IndexOf(insertionItemTag as ToolbarItemBase);
            else
                index = prTVItem.ToolPanel.indexOfRowBreak(prTVItem.RowIndex);
            ToolbarFlyout flyout = new ToolbarFlyout(prTVItem.ToolPanel, index);
            ToolPanel toolPanel = new ToolPanel(CUIFile.MenuGroup, true);
            flyout.ToolbarReference = toolPanel.Aliases[0];
            flyout.FlyoutName = toolPanel.Name;
            PanelFlyoutTVItem newPanelFlyOutTVItem = new PanelFlyoutTVItem(flyout, CUIFile);
            insertAfterTVItem(prTVItem.Items, newPanelFlyOutTVItem, insertAfter);
            return newPanelFlyOutTVItem;
        }
        /// <summary>
        /// The host menu is the node's PopMenu, or the one resolved from its PopMenuRef. A new pop
        /// menu is referenced at the position of the item following insertAfter; its node goes
        /// right after insertAfter and renaming starts.
        /// </summary>
        protected void addSubMenu(CUITVItem popMenuTVItem, CUITVItem insertAfter)
        {
            CustomizationSection custSection = CUIFile;
            PopMenu cm = popMenuTVItem.Tag as PopMenu;
            PopMenuRef popMenuRef = popMenuTVItem.Tag as PopMenuRef;

            if (popMenuRef != null)
                cm = CUIFile.getPopMenu(popMenuRef.MenuReference);
            PopMenu subMenu = custSection.CreatePopMenu(false);
            object insertionItemTag = getInsertionItemTag(insertAfter, true);


            int index = cm.PopMenuItems.IndexOf(insertionItemTag as PopMenuItemBase);
            // if -1 the item will get inserted at the end of the items
            popMenuRef = new PopMenuRef(subMenu, cm, index);
            SubMenuTVItem subMenuTVItem = new SubMenuTVItem(popMenuRef, custSection);
            subMenuTVItem.Header = subMenu.Name;

            insertAfterTVItem(popMenuTVItem.Items, subMenuTVItem, insertAfter);
            subMenuTVItem.afterNew();
        }
        /// <summary>
        /// The container comes from the node's tag or, failing that, from its parent's tag: a quick
        /// access toolbar or a split button. The separator is inserted before the item following
        /// insertAfter, or appended when that index is out of range. After the modified event the
        /// node is searched by tag among the container node's children and selected if found.
        /// </summary>
        internal void addQATToolbarItemSeparator(CUITVItem treeViewItem, CUITVItem insertAfter)
        {
            CustomizationSection custSection = CUIFile;
            CUITVItem tvParentItem = null;
            RibbonItemCollection cm = null;

            if (treeViewItem.Tag is QuickAccessToolbar)
            {
                tvParentItem = treeViewItem;
                cm = (tvParentItem.Tag as QuickAccessToolbar).RibbonItems;
            }
            else if (treeViewItem.Tag is RibbonSplitButton)
            {
                tvParentItem = treeViewItem;
                cm = (tvParentItem.Tag as RibbonSplitButton).Items;
            }
            else if (treeViewItem.Parent?.Tag is QuickAccessToolbar)
            {
                tvParentItem = treeViewItem.Parent;
                cm = (tvParentItem.Tag as QuickAccessToolbar).RibbonItems;
            }
            else if (treeViewItem.Parent?.Tag is RibbonSplitButton)
            {
                tvParentItem = treeViewItem.Parent;
                cm = (tvParentItem.Tag as RibbonSplitButton).Items;
            }
            if (tvParentItem != null && cm != null)
            {
                CustomizationElement parentTag = tvParentItem.Tag as CustomizationElement;
                object insertionItemTag = getInsertionItemTag(insertAfter, true);
                int index = cm.IndexOf(insertionItemTag as RibbonItem);

                RibbonItem newItem = new RibbonSeparator(parentTag);
                if (index > -1 && index < cm.Count)
                    cm.Insert(index, newItem);
                else
                    cm.Add(newItem);
                parentTag.FireModifiedEvent();
                //to select the new item 
                CUITVItem newTvItem = null;
                if (tvParentItem != null)
                    newTvItem = tvParentItem.TreeView.FindTreeViewItemByTag(newItem, tvParentItem.Items);
                if (newTvItem != null)
                    newTvItem.afterNew(doRename: false);
            }
            return;
        }
        /// <summary>
        /// The separator's model element is created at the index of the item following insertAfter;
        /// its node is then looked up by tag and selected without renaming.
        /// </summary>
        internal void addToolbarItemSeparator(CUITVItem toolbarTVItem, CUITVItem insertAfter)
        {
            CustomizationSection custSection = CUIFile;
            Toolbar toolbar = toolbarTVItem.Tag as Toolbar;
            ToolbarFlyoutTVItem flyOutTVItem = toolbarTVItem as ToolbarFlyoutTVItem;
            if (flyOutTVItem != null)
                toolbar = flyOutTVItem.Toolbar;
            object insertionItemTag = getInsertionItemTag(insertAfter, true);


            int index = toolbar.ToolbarItems.IndexOf(insertionItemTag as ToolbarItemBase);
            ToolbarButton btn = new ToolbarButton(toolbar, index);
            CUITVItem newTvItem = toolbarTVItem.TreeView.FindTreeViewItemByTag(btn, toolbarTVItem.Items);
            newTvItem?.afterNew(doRename: false);
        }
        /// <summary>
        /// In a row, the separator and its node are appended at the end. In a split button only the
        /// model receives it, and the returned node is the parent's last child when that is a
        /// separator node, else null. Any other parent returns null.
        /// </summary>
        internal RibbonItemSeparatorTVItem addRibbonItemSeparator(CUITVItem parent, CUITVItem insertAfter)
        {
            ItemCollection items = null;
            RibbonRowTVItem rowTVItem = parent as RibbonRowTVItem;
            RibbonSplitButtonTVItem sbTVItem = parent as RibbonSplitButtonTVItem;
            RibbonSeparator separator = null;
            RibbonItemSeparatorTVItem newItemSeparatorTVItem = null;
            if (rowTVItem != null)
            {
                separator = new RibbonSeparator(rowTVItem.Row);
                rowTVItem.Row.Items.Add(separator);
                newItemSeparatorTVItem = new RibbonItemSeparatorTVItem(separator, CUIFile);
                items = parent.Items;
                insertAfterTVItem(items, newItemSeparatorTVItem, items.Count == 0 ? null : items[items.Count - 1] as CUITVItem);
            }
            else if (sbTVItem != null)
            {
                separator = new RibbonSeparator(sbTVItem.SplitButton);
                sbTVItem.SplitButton.Items.Add(separator);
                newItemSeparatorTVItem = parent.Items[parent.Items.Count - 1] as RibbonItemSeparatorTVItem;
            }
            else
                return null;
            return newItemSeparatorTVItem;
        }
        /// <summary>
        /// The new entry goes into the pop menu before the item following insertAfter, and its
        /// separator node right after insertAfter; it is selected without renaming.
        /// </summary>
        protected void addMenuItemSeparator(CUITVItem popMenuTVItem, CUITVItem insertAfter)
        {
            CustomizationSection custSection = CUIFile;
            PopMenu cm = popMenuTVItem.Tag as PopMenu;
            PopMenuRef popMenuRef = popMenuTVItem.Tag as PopMenuRef;
            if (popMenuRef != null)
                cm = CUIFile.getPopMenu(popMenuRef.MenuReference);
            object insertionItemTag = getInsertionItemTag(insertAfter, true);

            int index = cm.PopMenuItems.IndexOf(insertionItemTag as PopMenuItemBase);
            // if -1 the item will get inserted at the end of the items
            PopMenuItem popMenuItem = new PopMenuItem(cm, index);
            CUIItemTVItem menuItemSeparatorTVItem = new MenuItemSeparatorTVItem(popMenuItem, custSection);

            insertAfterTVItem(popMenuTVItem.Items, menuItemSeparatorTVItem, insertAfter);
            menuItemSeparatorTVItem?.afterNew(doRename: false);
        }
        /// <summary>
        /// For a row the model index is chosen as in addPanelFlyout; in a flyout, a missing
        /// following item gives -1. Parents of other kinds are left unchanged.
        /// </summary>
        internal void addPanelItemSeparator(CUITVItem parent, CUITVItem insertAfter)
        {
            ToolPanel toolpanel;
            PanelRowTVItem prTVItem = parent as PanelRowTVItem;
            PanelFlyoutTVItem flyoutTVItem = parent as PanelFlyoutTVItem;
            int insertionIndex;
            if (prTVItem != null)
            {
                toolpanel = prTVItem.ToolPanel;
                object insertionItemTag = getInsertionItemTag(insertAfter, true);
                if (insertionItemTag != null)
                    insertionIndex = toolpanel.ToolbarItems.IndexOf(insertionItemTag as ToolbarItemBase);
                else
                    insertionIndex = toolpanel.indexOfRowBreak(prTVItem.RowIndex);
            }
            else if (flyoutTVItem != null)
            {
                toolpanel = flyoutTVItem.ToolPanel;
                object insertionItemTag = getInsertionItemTag(insertAfter, true);
                if (insertionItemTag != null)
                    insertionIndex = toolpanel.ToolbarItems.IndexOf(insertionItemTag as ToolbarItemBase);
                else
                    insertionIndex = -1;
            }
            else
                return;
            ToolbarButton newButton = new ToolbarButton(toolpanel, insertionIndex);
            PanelItemSeparatorTVItem newPanelItemSeparatorTVItem = new PanelItemSeparatorTVItem(newButton, CUIFile);
            insertAfterTVItem(parent.Items, newPanelItemSeparatorTVItem, insertAfter);
            newPanelItemSeparatorTVItem.afterNew(doRename: false);
        }
        /// <summary>
        /// Inserts right after the anchor. A null anchor, or one not found, gives index 0 and puts
        /// the node first; the callers that append pass null for an empty list, where first is also
        /// last. Example: items [A, B] with anchor B give index 2, the end.
        /// </summary>
        protected static void insertAfterTVItem(ItemCollection items, CUITVItem newTVItem, CUITVItem afterThisTVItem)
        {
            int index = (afterThisTVItem == null ? -1 : items.IndexOf(afterThisTVItem));
            index++;
            items.Insert(index, newTVItem);
        }
        /// <summary>
        /// Each lookup finds the node tagged with the given model collection; the casts throw if
        /// another node type carries that tag, and a null result passes through.
        /// </summary>
        protected CUITVItem getQATToolbarsTVItem() { return TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.QuickAccessToolbars) as QATToolbarsTVItem; }
        protected CUITVItem getToolbarsTVItem() { return (ToolbarsTVItem)TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.Toolbars); }
        protected CUITVItem getRibbonTabsTVItem() { return (RootRibbonTabsTVItem)TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.RibbonRoot.RibbonTabSources); }
        protected CUITVItem getRibbonPanelsTVItem() { return (RootRibbonPanelsTVItem)TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.RibbonRoot.RibbonPanelSources); }
        /// <summary>
        /// Regular and shortcut menu nodes both start from the node tagged with PopMenus; the
        /// search then scans that node's siblings, or the tree's top-level items, for the wanted
        /// node type.
        /// </summary>
        protected CUITVItem getMenusTVItem()
        {
            CUITVItem item = TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.PopMenus);
            ItemCollection parentItemsCollection = item.Parent != null ? item.Parent.Items : item.TreeView.Items;
            return (MenusTVItem)findTVItemByType(typeof(MenusTVItem), parentItemsCollection);
        }
        protected CUITVItem getShortcutMenusTVItem()
        {
            CUITVItem item = TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.PopMenus);
            ItemCollection parentItemsCollection = item.Parent != null ? item.Parent.Items : item.TreeView.Items;
            return (ShortcutMenusTVItem)findTVItemByType(typeof(ShortcutMenusTVItem), parentItemsCollection);
        }
        protected CUITVItem getDoubleClickActionsTVItem() { return (DoubleClickActionsTVItem)TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.DoubleClickActions); }
        protected CUITVItem getPanelsTVItem() { return (PanelsTVItem)TreeView.FindTreeViewItemByTag(CUIFile.MenuGroup.DashboardPanelSet.Panels); }
        /// <summary>
        /// Returns the first item whose type is treeViewItemType or derives from it; the loop casts
        /// each item to CUITVItem.
        /// </summary>
        protected CUITVItem findTVItemByType(Type treeViewItemType, ItemCollection items)
        {
            foreach (CUITVItem item in items)
            {
                if (treeViewItemType.IsAssignableFrom(item.GetType()))
                    return item;
            }
            return null;
        }
        /// <summary>
        /// Counterpart of addToWorkspaces for toolbars and aliased pop menus, again on the parent
        /// section when there is one; other element kinds only fire the modified event.
        /// </summary>
        internal void removeFromWorkspaces(CustomizationElement element)
        {
            if (element == null)
                return;
            CustomizationSection custSection = CUIFile;
            CustomizationSection cuiToAddTo = custSection.ParentCUI != null ? custSection.ParentCUI : custSection;
            if (cuiToAddTo.ReadOnly)
                return;

            Toolbar toolbar = null;
            PopMenu popMenu = null;

            if (element is Toolbar)
            {
                toolbar = element as Toolbar;
                cuiToAddTo.RemoveWSToolbarFromAllWorkspaces(toolbar, custSection);
            }
            else if (element is PopMenu)
            {
                popMenu = element as PopMenu;
                if (popMenu.PopAlias != null)
                    cuiToAddTo.RemoveWSPopFromAllWorkspaces(popMenu, custSection);
            }
            if (MainWindow.WSCURRENT != null)
                MainWindow.WSCURRENT.FireModifiedEvent();
        }
        /// <summary>
        /// The default finds no sibling, so rename accepts any name; derived classes override it
        /// for duplicate checks.
        /// </summary>
        protected virtual bool brotherExist(String name)
        {
            return false;
        }
        /// <summary>
        /// Matches headers of direct children without regard to case through Util.IsEqualNoCase; a
        /// null or empty name never matches.
        /// </summary>
        protected bool itemExist(String name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            int index = 0;
            while (index < Items.Count && !Util.IsEqualNoCase((Items[index] as CUITVItem)?.Header?.ToString(), name))
            {
                index++;
            }
            if (index == Items.Count)
                return false;
            return true;
        }
        /// <summary>
        /// Scrolls the item into view first. If the item is not yet loaded, the options are saved
        /// for bringIntoViewAfterLoaded; otherwise focus, expansion, selection and renaming happen
        /// at once, in that order.
        /// </summary>
        internal void BringIntoView(bool select = false, bool rename = false, bool expand = false)
        {
            base.BringIntoView();
            if (!IsLoaded)
            {
                mRenameAfterBringIntoView = rename;
                mExpandAfterBringIntoView = expand;
                mSelectAfterBringIntoView = select;
                Loaded += new RoutedEventHandler(bringIntoViewAfterLoaded);
            }
            else
            {
                this.Focus();
                if (expand) IsExpanded = true;
                if (select) IsSelected = true;
                if (rename) doRename();
            }
        }
        /// <summary>
        /// Applies the saved options, then unsubscribes itself, so it runs once per subscription.
        /// </summary>
        protected void bringIntoViewAfterLoaded(object sender, EventArgs e)
        {
            base.BringIntoView();
            this.Focus();
            if (mExpandAfterBringIntoView) IsExpanded = true;
            if (mSelectAfterBringIntoView) IsSelected = true;
            if (mRenameAfterBringIntoView) doRename();
            Loaded -= new RoutedEventHandler(bringIntoViewAfterLoaded);

        }
        /// <summary>
        /// Keeps IsLastItem correct and clears the selection on reset. On Add, the new child is
        /// last only at the end of the list, and its predecessor loses the flag; example: adding C
        /// at index 2 to [A, B] makes C true and B false. On Remove, an index equal to the new
        /// count means the old last child went, so the new last child gets true; example: removing
        /// C from [A, B, C] leaves count 2 at index 2 and marks B. On Reset, the tree's selected
        /// item is deselected.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (NotifyCollectionChangedAction.Add == e.Action)
            {
                int index = e.NewStartingIndex;
                int count = Items.Count;
                (Items[index] as CUITVItem).IsLastItem = (index == (count - 1) ? true : false);
                if (index > 0)
                    (Items[index - 1] as CUITVItem).IsLastItem = false;
            }
            else
                if (NotifyCollectionChangedAction.Remove == e.Action)
            {
                int index = e.OldStartingIndex;
                int count = Items.Count;
                if (index == count && index > 0)
                    (Items[index - 1] as CUITVItem).IsLastItem = true;
            }
            else
                if (NotifyCollectionChangedAction.Reset == e.Action)
            {
                CUITVItem selected = TreeView?.SelectedItem;
                if (selected != null)
                    selected.IsSelected = false;
            }
        }
        /// <summary>
        /// Arrow keys walk the visible order and select through BringIntoView(true): Down and Up
        /// move to the next or previous visible node, Left collapses or moves to the parent, Right
        /// expands or moves to the first child. Marking the event handled keeps the base TreeView
        /// navigation from running as well. Right needs at least one child, and the placeholder
        /// counts as one.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e == null)
                return;
            if (Key.Down == e.Key || Key.Up == e.Key || Key.Left == e.Key || Key.Right == e.Key)
            {
                switch (e.Key)
                {
                    case Key.Down:
                        NextVisibleItem?.BringIntoView(true);
                        break;
                    case Key.Up:
                        PrevVisibleItem?.BringIntoView(true);
                        break;
                    case Key.Left:
                        if (IsExpanded)
                            IsExpanded = false;
                        else
                            Parent?.BringIntoView(true);
                        break;
                    case Key.Right:
                        if (Items.Count > 0)
                            if (!IsExpanded)
                                IsExpanded = true;
                            else
                                FirstItem?.BringIntoView(true);
                        break;
                }
                e.Handled = true;
            }
            else base.OnKeyDown(e);
        }
        /// <summary>
        /// Zero checked children unchecks the parent, all of them check it, and any other count
        /// makes it indeterminate. Example: 2 of 5 checked gives a three-state box set to null.
        /// </summary>
        internal static void changeParentCheckBoxState(CUITVItem item, int numChecked)
        {
            if (item == null)
                return;
            if (numChecked == 0)
            {
                item.CheckBoxIsThreeState = false;
                item.CheckBoxChecked = false;
            }
            else
                if (item.Items.Count == numChecked)
            {
                item.CheckBoxIsThreeState = false;
                item.CheckBoxChecked = true;
            }
            else
            {
                item.CheckBoxIsThreeState = true;
                item.CheckBoxChecked = null;
            }
        }
        /// <summary>
        /// Propagates check-box changes. Collection nodes push their state to every child, whose
        /// own handlers return at once because the guard is set. A single menu, toolbar or tab
        /// recounts its checked siblings and updates the parent. Checking a quick access toolbar
        /// unchecks the other QAT toolbars in the tree. The node is then selected, and the tree is
        /// notified after the guard is cleared.
        /// </summary>
        internal void checkStateChanged(object sender, RoutedEventArgs e)
        {
            if (InvalidCheckedUnCheckedProcessing || MainWindow.Instance == null || MainWindow.Instance.CustomizeTreeView == null)
            {
                e.Handled = true;
                return;
            }
            InvalidCheckedUnCheckedProcessing = true;
            if (this is MenusTVItem || this is ToolbarsTVItem || this is RootRibbonTabsTVItem)
            {
                CheckBoxIsThreeState = false;
                if (CheckBoxChecked == true)
                {
                    foreach (CUITVItem item in Items)
                    {
                        item.CheckBoxChecked = true;
                    }
                }
                else if (CheckBoxChecked == false)
                {
                    foreach (CUITVItem item in Items)
                    {
                        item.CheckBoxChecked = false;
                    }
                }
            }
            else if (this is MenuTVItem || this is ToolbarTVItem || this is RibbonTabSourceTVItem)
            {
                CUITVItem parent = Parent;
                if (parent == null)
                {
                    InvalidCheckedUnCheckedProcessing = false;
                    e.Handled = true;
                    return;
                }
                int count = 0;
                foreach (CUITVItem itm in Parent.Items)
                {
                    if (itm.CheckBoxChecked == true)
                    {
                        count++;
                    }
                }
                changeParentCheckBoxState(parent, count);

            }
            else if (this is QATToolbarTVItem)
            {
                if (CheckBoxChecked == true)
                {
                    SetQATCheckStatesInTree(MainWindow.Instance.CustomizeTreeView.TreeView?.FirstItem, this);
                }
            }
            IsSelected = true;
            InvalidCheckedUnCheckedProcessing = false;
            MainWindow.Instance.CustomizeTreeView.afterCheckUncheck(this);
            e.Handled = true;
        }
        /// <summary>
        /// Recurses only through the main file, partial file and QAT collection nodes, loading them
        /// as needed, and unchecks every QAT node it finds other than checkItem; other branches are
        /// not visited.
        /// </summary>
        private void SetQATCheckStatesInTree(CUITVItem treeViewItem, CUITVItem checkItem)
        {
            if (treeViewItem?.Items == null || checkItem == null)
                return;
            if (treeViewItem is MainCUIFileTVItem
                || treeViewItem is PartialCUIFilesTVItem
                || treeViewItem is PartialCUIFileTVItem
                || treeViewItem is QATToolbarsTVItem)
            {
                treeViewItem.loadSubTVItems();
                foreach (CUITVItem item in treeViewItem.Items)
                {
                    SetQATCheckStatesInTree(item, checkItem);
                }
            }
            else
            if (treeViewItem is QATToolbarTVItem && treeViewItem != checkItem)
            {
                treeViewItem.CheckBoxChecked = false;
            }
        }
        public bool isShortcutTVItem()
        {
            if (this is KeyboardShortCutsTVItem
                || this is ShortcutKeysTVItem
                || this is ShortcutKeyTVItem
                || this is TemporaryOverridesTVItem
                || this is TemporaryOverrideTVItem)
                return true;
            return false;
        }
        /// <summary>
        /// Static guard: scrolling the header raises RequestBringIntoView again, which may arrive
        /// here. The nested call returns without marking the event handled, so the header's request
        /// reaches the scroll host, while the outer request for the whole item is marked handled.
        /// </summary>
        private static bool isBringHeaderIntoView = false;
        private void treeViewItemRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (isBringHeaderIntoView)
                return;
            try
            {
                // Only a first StackPanel named treeViewItemHeader is scrolled; otherwise the
                // request is swallowed without scrolling.
                StackPanel headerPanel = ObbeVoUtil.FindVisualChild<StackPanel>(this);
                if ("treeViewItemHeader" == headerPanel?.Name)
                {
                    isBringHeaderIntoView = true;
                    // Bring more into view than actual item to unclip overlap of header.
                    headerPanel.BringIntoView(new Rect(-17.0, 0, headerPanel.ActualWidth, headerPanel.ActualHeight));
                    isBringHeaderIntoView = false;
                }
            }
            catch { }
            e.Handled = true;
            return;
        }

    }
}
