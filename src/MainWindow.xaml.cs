/*
 * The editor's main window. The customization tree and the command list sit on the left; on the
 * right, the Customize tab shows the selected node's information, its toolbar or ribbon panel
 * preview, the shortcut list or the quick properties, and its properties, and the Workspaces tab
 * shows a workspace's contents. CUICommand opens the window modally under the host's main window,
 * and the static members serve the rest of the editor: alerts, the file selector rows, saving and
 * the paths and names the host hands out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Windows.Data;
using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The Customize User Interface editor window.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Static members

        /// <summary>
        /// The open editor, or null while it is closed.
        /// </summary>
        public static MainWindow Instance { get; private set; }

        private static Workspace mWSCurrent;

        /// <summary>
        /// The current workspace of the main file. Setting it makes it the host's current one.
        /// </summary>
        public static Workspace WSCURRENT
        {
            get { return mWSCurrent; }
            set
            {
                mWSCurrent = value;
                if (value != null)
                    Application.SetSystemVariable("WSCURRENT", value.Name);
            }
        }

        /// <summary>
        /// The caption of message boxes.
        /// </summary>
        public static string ApplicationCaption
        {
            get { return LocalResources.GetString("IDS_ApplicationCaption"); }
        }

        /// <summary>
        /// The main customization file, as the host's MENUNAME setting names it.
        /// </summary>
        public static string MainCUIPath
        {
            get { return Application.GetSystemVariable("MENUNAME") as string; }
        }

        /// <summary>
        /// The folder of the shipped copies of the customization files for the current language,
        /// beside the main file, ending with a separator.
        /// </summary>
        public static string UserDataCacheLangPath
        {
            get
            {
                string folder = Path.GetDirectoryName(MainCUIPath ?? "") ?? "";
                return Path.Combine(folder, "UserDataCache", CultureInfo.CurrentUICulture.Name) + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Whether the contextual tab states node also lists the rules that no tab uses.
        /// </summary>
        public static bool ShowEmptyRibbonTabSelector { get; set; } = true;

        /// <summary>
        /// Builds the ribbon panels that the panel preview shows.
        /// </summary>
        public static ExpandersManager ExpandersMgr { get; } = new ExpandersManager();

        /// <summary>
        /// The macros of the commands being dragged out of the command list.
        /// </summary>
        public static Collection<MenuMacro> CommandDragData { get; set; }

        /// <summary>
        /// Class of the object type to select in the quick properties once the editor opens.
        /// </summary>
        private static string mQuickPropertyClassName;
        private static string mQuickPropertyDisplayName;
        private static string mQuickPropertySubtypeGuid;
        private static string mQuickPropertySubtypeName;

        #endregion

        #region Instance members

        /// <summary>
        /// The elements copied in the tree or the command list, pasted by the tree.
        /// </summary>
        public ArrayList CopiedItems { get; } = new ArrayList();

        public CustomizeTreeViewControl CustomizeTreeView
        {
            get { return customizeTreeViewControl; }
        }

        public ShortcutKeyListControl ShortcutKeyListControl
        {
            get { return shortcutKeyListControl; }
        }

        public CUITabIndex SelectedTab
        {
            get { return (CUITabIndex)rightTabControl.SelectedIndex; }
        }

        public bool IsCustomizingWorkspace { get; private set; }

        /// <summary>
        /// Set to let the tree ignore its next selection change.
        /// </summary>
        public bool HasObjectTypeWithNoProperty { get; set; }

        /// <summary>
        /// Cleared when the command images must be read again.
        /// </summary>
        public bool ImageListIntialized { get; set; }

        #endregion

        #region Constructor

        public MainWindow()
        {
            InitializeComponent();
            Title = LocalResources.GetString("IDS_CustomizeUserInterface");
            okButton.Content = LocalResources.GetString("IDS_OK");
            cancelButton.Content = LocalResources.GetString("ID_CUI3428");
            applyButton.Content = LocalResources.GetString("IDS_Apply");
            customizeTabItem.Header = LocalResources.GetString("IDS_CustomizeTab");
            workspacesTabItem.Header = LocalResources.GetString("ID_INFO3005");
            informationExpander.Header = LocalResources.GetString("IDS_Information");

            customizeTreeViewControl.TreeView.SelectedItemChanged += customizeTreeViewSelectedItemChanged;
            commandListControl.EventHandler += commandListControlEvent;
            CustPagePropertyControl.EventHandler += propertyControlEvent;
            shortcutKeyListControl.ListView.OnEvent += shortcutKeyListEvent;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Opens the editor modally under the host's main window: the files are read again with the
        /// editor's hooks, the mode picks the first node shown, and closing drops the documents.
        /// </summary>
        internal static void CUICommand(CUIMode mode = CUIMode.MainCUI)
        {
            RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(false);
            try
            {
                // WSSAVE and WSSETTINGS may have opened the files without the editor's hooks.
                Document.CloseAll();
                Instance = new MainWindow();
                Instance.customizeTreeViewControl.OnOpenAllCUIXs();
                Instance.showStartNode(mode);
                Application.ShowModalWindow(Application.MainWindow.Handle, Instance, false);
            }
            finally
            {
                // The host's static notice would otherwise keep the closed window's grid alive.
                if (Instance != null)
                    Util.PropertyUpdated -= Instance.CustPagePropertyControl.propertyUpdated;
                Instance = null;
                Document.CloseAll();
                Commands.IsInCUICommand = false;
                RibbonUpdataEngine.Instance()?.EnableMainFrameHelp(true);
            }
        }

        /// <summary>
        /// Opens the editor on the quick properties with the given object class (or solid subtype)
        /// selected, adding it with the general settings when the list lacks it.
        /// </summary>
        internal static void InitForCustomizeQuickProperties(string className, string helpString, string subType, string filter3dSolid)
        {
            mQuickPropertyClassName = className;
            mQuickPropertyDisplayName = string.IsNullOrEmpty(helpString) ? className : helpString;
            mQuickPropertySubtypeGuid = filter3dSolid;
            mQuickPropertySubtypeName = subType;
            Commands.IsInCUICommand = true;
            CUICommand(CUIMode.MainCUI);
        }

        private void showStartNode(CUIMode mode)
        {
            MultiSelectTreeView tree = customizeTreeViewControl.TreeView;
            CUITVItem mainItem = tree.FirstItem;
            if (mainItem == null)
                return;

            if (mQuickPropertyClassName != null)
            {
                // The object type tree has its rows only once the window has loaded and laid out.
                CUITVItem quickPropertyItem = tree.FindTreeViewItemByType<QuickPropertyTVItem>(mainItem.Items);
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    selectQuickPropertyClass(quickPropertyItem);
                    mQuickPropertyClassName = null;
                }));
            }
            else if (mode == CUIMode.Shortcuts)
            {
                CUITVItem keyboard = tree.FindTreeViewItemByType<KeyboardShortCutsTVItem>(mainItem.Items);
                if (keyboard != null)
                {
                    keyboard.IsExpanded = true;
                    tree.SelectItems(new ArrayList { keyboard });
                }
            }
            else if (mode == CUIMode.Toolbars)
            {
                CustomizationSection main = Document.MainCuiFile;
                Toolbar toolbar = main?.MenuGroup?.Toolbars?.Count > 0 ? main.MenuGroup.Toolbars[0] : null;
                if (toolbar != null)
                    customizeTreeViewControl.SelectInitialToolbarTVItem(main.MenuGroupName, toolbar.ElementID);
            }
        }

        private void selectQuickPropertyClass(CUITVItem quickPropertyItem)
        {
            if (quickPropertyItem == null)
                return;
            customizeTreeViewControl.TreeView.SelectItems(new ArrayList { quickPropertyItem });
            ObjectTypeCollection objectTypes = quickPropertyControl.CurrentObjects;
            if (objectTypes == null)
                return;
            ObjectType objectType = objectTypes.FindWithName(mQuickPropertyClassName);
            if (objectType == null)
            {
                objectType = new ObjectType(objectTypes.Owner, mQuickPropertyClassName, mQuickPropertyDisplayName, false);
                QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(objectType, objectTypes);
                UpdateObjectTypesView();
            }
            ObjectType selected = objectType;
            foreach (ObjectSubtype subtype in objectType.SubtypeList)
            {
                if (subtype.GUID == mQuickPropertySubtypeGuid)
                    selected = subtype;
            }
            if (selected == objectType && !string.IsNullOrEmpty(mQuickPropertySubtypeName))
            {
                ObjectSubtype subtype = new ObjectSubtype(objectTypes.Owner, mQuickPropertyClassName, mQuickPropertySubtypeName, mQuickPropertySubtypeGuid, objectType);
                objectType.SubtypeList.Add(subtype);
                QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(subtype, objectTypes);
                // The subtype list is a plain list, so its change flags the file modified here.
                objectType.SetIsModified();
                UpdateObjectTypesView();
                selected = subtype;
            }
            // A new view of the types gets its rows at the next layout.
            UpdateLayout();
            SetObjectTypeAsCurrentSelection(selected);
        }

        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            saveAll();
            Close();
        }

        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void applyButtonClicked(object sender, RoutedEventArgs e)
        {
            saveAll();
        }

        private static void saveAll()
        {
            SaveDocument(Document.MainCuiDoc, false);
            foreach (Document doc in Document.PartialDocuments)
                SaveDocument(doc, false);
        }

        #endregion

        #region Messages

        public static MessageBoxResult ShowMessageBox(string message, MessageBoxButton buttons,
            MessageBoxImage image = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            return Instance != null
                ? MessageBox.Show(Instance, message, ApplicationCaption, buttons, image, defaultResult)
                : MessageBox.Show(message, ApplicationCaption, buttons, image, defaultResult);
        }

        public static void ShowAlert(string message)
        {
            ShowMessageBox(message, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        public static void ShowException(Exception ex)
        {
            ShowMessageBox(ex.Message, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Asks before one or several elements are deleted; true for Yes.
        /// </summary>
        public static bool ConfirmDelete(bool plural)
        {
            string message = LocalResources.GetString(plural ? "IDS_ConfirmDeleteItems" : "IDS_ConfirmDeleteItem");
            return MessageBoxResult.Yes == ShowMessageBox(message, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
        }

        #endregion

        #region Files

        /// <summary>
        /// Sets WSCURRENT to the main file's workspace that the host's WSCURRENT names, or null.
        /// </summary>
        public static void initWSCURRENT()
        {
            mWSCurrent = null;
            string name = Application.GetSystemVariable("WSCURRENT") as string;
            WorkspaceCollection workspaces = Document.MainCuiFile?.Workspaces;
            if (workspaces == null || string.IsNullOrEmpty(name))
                return;
            foreach (Workspace workspace in workspaces)
            {
                if (string.Equals(workspace.Name, name, StringComparison.OrdinalIgnoreCase))
                    mWSCurrent = workspace;
            }
        }

        /// <summary>
        /// Adds a partial document's stored file name to the list of loaded files.
        /// </summary>
        public static void AddFile(ArrayList loadedFiles, Document doc)
        {
            string fileName = doc?.Filename?.ToLower();
            if (!string.IsNullOrEmpty(fileName) && doc != Document.MainCuiDoc && !loadedFiles.Contains(fileName))
                loadedFiles.Add(fileName);
        }

        /// <summary>
        /// Fills the file selector: "all files", the main file, the partial files, then the Open
        /// and Save commands. Column 0 is the text shown, column 1 the file name.
        /// </summary>
        public static void InitFileSelector(ComboBox fileSelector, ArrayList files)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("File", typeof(string));
            table.Rows.Add(LocalResources.GetString("ID_CUI3597"), "");
            string mainFile = Document.MainCuiDoc?.Filename;
            if (!string.IsNullOrEmpty(mainFile))
                table.Rows.Add(Path.GetFileName(mainFile), mainFile);
            foreach (string file in files)
                table.Rows.Add(Path.GetFileName(file), file);
            table.Rows.Add(LocalResources.GetString("ID_CUI3008"), "");
            table.Rows.Add(LocalResources.GetString("ID_CUI3010"), "");

            changeFileSelector(() =>
            {
                fileSelector.DisplayMemberPath = "Text";
                fileSelector.ItemsSource = table.DefaultView;
            });
        }

        /// <summary>
        /// Selects the row of a file; the main file stands for all files.
        /// </summary>
        public static void SelectFile(ComboBox fileSelector, string fileName)
        {
            if (isMainFile(fileName))
            {
                SelectFile(fileSelector, 0);
                return;
            }
            SelectFile(fileSelector, indexOfFile(fileSelector, fileName));
        }

        public static void SelectFile(ComboBox fileSelector, int index)
        {
            if (index >= 0 && index < fileSelector.Items.Count)
                changeFileSelector(() => fileSelector.SelectedIndex = index);
        }

        /// <summary>
        /// Selects the main file's own row.
        /// </summary>
        public static void SelectMainFile(ComboBox fileSelector, string fileName)
        {
            SelectFile(fileSelector, indexOfFile(fileSelector, fileName));
        }

        private static bool isMainFile(string fileName)
        {
            string mainFile = Document.MainCuiDoc?.Filename;
            return fileName != null && mainFile != null
                && string.Equals(Path.ChangeExtension(fileName, CustomizationSection.EXTENSION_OPC), mainFile, StringComparison.OrdinalIgnoreCase);
        }

        private static int indexOfFile(ComboBox fileSelector, string fileName)
        {
            if (fileName == null)
                return -1;
            string stored = Path.ChangeExtension(fileName, CustomizationSection.EXTENSION_OPC);
            for (int i = 0; i < fileSelector.Items.Count; i++)
            {
                string file = (fileSelector.Items[i] as DataRowView)?.Row.ItemArray[1] as string;
                if (string.Equals(file, stored, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Changes the selector without letting the change switch the tree's view.
        /// </summary>
        private static void changeFileSelector(Action change)
        {
            CustomizeTreeViewControl control = Instance?.customizeTreeViewControl;
            control?.SelectionChangedEnable(false);
            try
            {
                change();
            }
            finally
            {
                control?.SelectionChangedEnable(true);
            }
        }

        /// <summary>
        /// Saves a document when it is modified, or always when force is set; read-only files are
        /// skipped.
        /// </summary>
        public static bool SaveDocument(Document doc, bool force)
        {
            if (doc == null || doc.CUIFile.ReadOnly || (!force && !doc.IsModified))
                return false;
            return doc.Save();
        }

        /// <summary>
        /// Asks for a new file name and saves the document there; a name that another open
        /// document uses is refused.
        /// </summary>
        public static bool SaveDocumentAs(Document doc)
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = LocalResources.GetString("IDS_CustomizationFileType");
            dialog.FileName = Path.GetFileName(doc.CUIFile.CUIFileName);
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            if (!doc.SaveAs(dialog.FileName))
            {
                ShowAlert(string.Format(LocalResources.GetString("IDS_FileAlreadyOpen"), dialog.FileName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The main file's section and the loaded partial sections, in the main file's order.
        /// </summary>
        public static Collection<CustomizationSection> GetCustomizationSections()
        {
            Collection<CustomizationSection> sections = new Collection<CustomizationSection>();
            if (Document.MainCuiDoc == null)
                return sections;
            sections.Add(Document.MainCuiFile);
            foreach (CustomizationSection section in Document.getOrderedPartialCUIs(Document.MainCuiDoc))
                sections.Add(section);
            return sections;
        }

        public static CustomizationSection GetCUIFileFromGroup(string group)
        {
            return ImageManager.GetCustSectionByGroupName(group);
        }

        #endregion

        #region Command list

        public void PopulateCustomizeTabCommandList(Document doc)
        {
            if (doc?.CUIFile != null)
                CommandListInterface.initFromCustSection(commandListControl, doc.CUIFile);
        }

        public void initCommandListByAllCUIXs()
        {
            CommandListInterface.initFromMainAndPartialCUIXs(commandListControl);
        }

        /// <summary>
        /// An edited macro's row and properties show its new state, and its file is marked modified.
        /// </summary>
        public void ReportEditedMacros(MenuMacro macro)
        {
            if (macro == null)
                return;
            macro.SetIsModified();
            commandListControl.updateItem(macro.macro);
        }

        private void commandListControlEvent(object from, CommandListEventArgs args)
        {
            MenuMacro macro = macroOf(args.UidPair);
            switch (args.Action)
            {
                case EventAction.New:
                    CustomizationSection section = customizeTreeViewControl.TreeView.FirstItem?.CUIFile ?? Document.MainCuiFile;
                    if (section != null && !section.ReadOnly)
                        CommandListInterface.AddNew(commandListControl, section);
                    break;
                case EventAction.Selected:
                case EventAction.DoubleClick:
                case EventAction.Edit:
                    if (args.Uids.Count == 1 && macro != null)
                    {
                        rightTabControl.SelectedIndex = (int)CUITabIndex.MainCUI;
                        showPane(null);
                        CustPagePropertyControl.SetProperties(macro, null);
                    }
                    break;
                case EventAction.Rename:
                    ReportEditedMacros(macro);
                    CustPagePropertyControl.Refresh();
                    break;
                case EventAction.Delete:
                    SelectedUidList deleted = new SelectedUidList();
                    foreach (UidPair uidPair in args.Uids)
                    {
                        MenuMacro menuMacro = macroOf(uidPair);
                        if (menuMacro != null && menuMacro.isUserSource() && !uidPair.CustSection.ReadOnly)
                        {
                            menuMacro.Parent.MenuMacros.Remove(menuMacro);
                            menuMacro.Parent.SetIsModified();
                            deleted.Add(uidPair);
                        }
                    }
                    commandListControl.Remove(deleted);
                    CustPagePropertyControl.Clear();
                    break;
                case EventAction.Reset:
                    resetMacro(args.UidPair?.CustSection, args.UidPair?.Uid);
                    break;
                case EventAction.Find:
                case EventAction.Replace:
                    doFindReplace(customizeTreeViewControl.TreeView, args.Action == EventAction.Replace, macro?.macro?.Name);
                    break;
                case EventAction.Dropped:
                    commandListControl.ScrollToSingleUid(args.UidPair);
                    break;
            }
        }

        private static MenuMacro macroOf(UidPair uidPair)
        {
            return uidPair?.CustSection?.getMenuMacro(uidPair.Uid);
        }

        /// <summary>
        /// Puts a built-in macro back as the shipped copy of its file holds it.
        /// </summary>
        private void resetMacro(CustomizationSection section, string elementId)
        {
            MenuMacro macro = section?.getMenuMacro(elementId);
            string shippedFile = section?.CUIFileName == null ? null : UserDataCacheLangPath + Path.GetFileName(section.CUIFileName);
            if (macro == null || section.ReadOnly || !File.Exists(shippedFile))
                return;
            MenuMacro shipped = new CustomizationSection(shippedFile, true, false).getMenuMacro(elementId);
            if (shipped == null)
                return;
            macro.Replace(shipped);
            ReportEditedMacros(macro);
            CustPagePropertyControl.Refresh();
        }

        private void propertyControlEvent(object from, PropertyEventArgs args)
        {
            if (args.Action == PropertyEventAction.ResetDefaults)
                resetMacro(args.CustSection, args.ElementID);
        }

        #endregion

        #region Shortcut keys

        private void shortcutKeyListEvent(object sender, ShortcutKeyListEventArgs e)
        {
            CustomizationSection section = e.UidPair?.CustSection;
            MenuAccelerator accelerator = section?.LookupElement(e.UidPair.Uid) as MenuAccelerator;
            if (accelerator == null)
                return;
            CUITVItem treeItem = customizeTreeViewControl.TreeView.FindTreeViewItemByTag(accelerator);
            switch (e.Action)
            {
                case ShortcutKeyListAction.Delete:
                    if (section.ReadOnly)
                        return;
                    section.MenuGroup.Accelerators.Remove(accelerator);
                    section.MenuGroup.SetIsModified();
                    shortcutKeyListControl.removeItem(section, e.UidPair.Uid);
                    treeItem?.Parent?.Items.Remove(treeItem);
                    CustPagePropertyControl.Clear();
                    break;
                case ShortcutKeyListAction.Select:
                    CustPagePropertyControl.SetProperties(accelerator, treeItem);
                    break;
                case ShortcutKeyListAction.Update:
                    accelerator.SetIsModified();
                    treeItem?.UpdateLabel();
                    CustPagePropertyControl.Refresh();
                    break;
            }
        }

        #endregion

        #region Tree

        private void customizeTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!IsCustomizingWorkspace)
                handleCustomizeTreeViewItemSelected(true);
        }

        /// <summary>
        /// Shows the selected node in the right panes: its information, its toolbar or ribbon
        /// panel preview, the shortcut list or the quick properties, its properties, and a
        /// workspace's contents. The flag tells whether the user made the selection; both update
        /// the same way.
        /// </summary>
        public void handleCustomizeTreeViewItemSelected(bool userSelected)
        {
            CUITVItem item = customizeTreeViewControl.TreeView.SelectedItem;
            if (item == null)
                return;

            InformationResource information = new InformationResource(item);
            informationControl.Title = information.Title;
            informationControl.Description = information.Description;
            informationExpander.Visibility = information.HasInformation ? Visibility.Visible : Visibility.Collapsed;

            // The previews stay while a node inside the toolbar or the panel is selected, as a click
            // in the preview does, and are rebuilt when their toolbar or panel has changed.
            Toolbar toolbar = nodeOrParent<ToolbarTVItem>(item)?.Tag as Toolbar;
            if (toolbar != null)
            {
                if (toolbarPreviewControl.Toolbar != toolbar || toolbarPreviewControl.IsDirty)
                    toolbarPreviewControl.PreviewInit(toolbar);
                toolbarPreviewControl.SelectToolBarItem(item.Tag as ToolbarItemBase);
                toolbarPreviewControl.ShowPreview();
            }
            else
            {
                toolbarPreviewControl.PreviewExit();
            }

            RibbonPanelSource panelSource = nodeOrParent<RibbonPanelSourceTVItem>(item)?.Tag as RibbonPanelSource;
            if (panelSource != null)
            {
                if (ribbonPanelPreviewControl.PreviewPanel?.Source?.Tag != panelSource)
                {
                    EvnoTec.Windows.RibbonPanel panel = new EvnoTec.Windows.RibbonPanel();
                    panel.Source = ExpandersMgr.GetRibbonPanelSource(panelSource);
                    ribbonPanelPreviewControl.InitPreviewPanel(panel, this);
                }
                else if (ribbonPanelPreviewControl.IsDirty)
                    ribbonPanelPreviewControl.UpdatePreview();
                ribbonPanelPreviewControl.ShowPreview();
            }
            else
            {
                ribbonPanelPreviewControl.HidePreview();
                ribbonPanelPreviewControl.Visibility = Visibility.Collapsed;
            }

            if (item is WorkspaceTVItem)
            {
                workspaceTreeViewControl.reinitWorkspaceTreeView(item as WorkspaceTVItem, null);
                rightTabControl.SelectedIndex = (int)CUITabIndex.Workspaces;
            }
            else
            {
                rightTabControl.SelectedIndex = (int)CUITabIndex.MainCUI;
            }

            if (item is QuickPropertyTVItem)
            {
                showQuickProperties(item as QuickPropertyTVItem);
                showPane(quickPropertyControl);
            }
            else if (item.isShortcutTVItem())
            {
                ShortcutKeyListInterface.initKeyboardShorcuts(shortcutKeyListControl, item);
                showPane(shortcutKeyListControl);
            }
            else
            {
                showPane(null);
            }

            if (item is MainCUIFileTVItem || item is PartialCUIFileTVItem || item is UnresolvedCUIFileTVItem)
                CustPagePropertyControl.SetCustomizationSectionProperties(item.CUIFile, item);
            else if (item.Tag is CustomizationElement && !(item.Tag is MenuGroup))
                CustPagePropertyControl.SetProperties(item.Tag as CustomizationElement, item);
            else
                CustPagePropertyControl.Clear();
        }

        private static T nodeOrParent<T>(CUITVItem item) where T : CUITVItem
        {
            while (item != null && !(item is T))
                item = item.Parent;
            return item as T;
        }

        /// <summary>
        /// Shows the shortcut list or the quick properties above the properties, or neither.
        /// </summary>
        private void showPane(UIElement pane)
        {
            shortcutKeyListControl.Visibility = pane == shortcutKeyListControl ? Visibility.Visible : Visibility.Collapsed;
            quickPropertyControl.Visibility = pane == quickPropertyControl ? Visibility.Visible : Visibility.Collapsed;
            paneSplitter.Visibility = pane == null ? Visibility.Collapsed : Visibility.Visible;
            paneRow.Height = pane == null ? new GridLength(0) : new GridLength(2, GridUnitType.Star);
        }

        private void showQuickProperties(QuickPropertyTVItem item)
        {
            bool rolloverTooltips = item.ItemType == TreeViewItemType.RolloverTooltip;
            MenuGroup menuGroup = item.CUIFile?.MenuGroup;
            quickPropertyControl.CurrentObjects = rolloverTooltips ? menuGroup?.RolloverTooltipObjectTypes : menuGroup?.QuickPropertiesObjectTypes;
            quickPropertyControl.CurrentObjectTree = item.ObjectTypes;
            quickPropertyControl.populateFromAllCuiFiles(rolloverTooltips);
            quickPropertyControl.updateObjectTypeCollectionTreeForOverrides();
            UpdateObjectTypesView();
            quickPropertyControl.DisplayGeneralProperties();
        }

        /// <summary>
        /// Selects the tree node of a toolbar's item, as the toolbar preview asks.
        /// </summary>
        public void SelectToolbarItemInTree(Toolbar toolbar, ToolbarItemBase toolbarItem)
        {
            MultiSelectTreeView tree = customizeTreeViewControl.TreeView;
            CUITVItem toolbarNode = tree.FindTreeViewItemByTag(toolbar);
            if (toolbarNode == null)
                return;
            toolbarNode.loadSubTVItems();
            CUITVItem node = toolbarItem == null ? null : tree.FindTreeViewItemByTag(toolbarItem, toolbarNode.Items);
            toolbarNode.IsExpanded = true;
            tree.SelectItems(new ArrayList { node ?? toolbarNode });
        }

        /// <summary>
        /// Selects the tree node of the element that an item of the ribbon panel preview shows.
        /// </summary>
        public void SelectRibbonPanelItemInTree(EvnoTec.Windows.RibbonItem ribbonItem)
        {
            MultiSelectTreeView tree = customizeTreeViewControl.TreeView;
            CUITVItem panelNode = tree.FindTreeViewItemByTag(ribbonPanelPreviewControl.PreviewPanel?.Source?.Tag);
            CUITVItem node = ribbonItem == null || panelNode == null ? null : findNodeById(panelNode, ribbonItem.Id);
            if (node != null)
                tree.SelectItems(new ArrayList { node });
        }

        private static CUITVItem findNodeById(CUITVItem parent, string elementId)
        {
            parent.loadSubTVItems();
            foreach (object child in parent.Items)
            {
                CUITVItem node = child as CUITVItem;
                if (node == null)
                    continue;
                if ((node.Tag as CustomizationElement)?.ElementID == elementId)
                    return node;
                node = findNodeById(node, elementId);
                if (node != null)
                    return node;
            }
            return null;
        }

        #endregion

        #region Workspaces

        /// <summary>
        /// Shows check boxes in the tree for what the workspace displays, and its contents on the
        /// Workspaces tab.
        /// </summary>
        public void EnterCustomizeWorkspaceMode(WorkspaceTVItem workspaceTVItem)
        {
            if (workspaceTVItem == null || IsCustomizingWorkspace)
                return;
            // The workspace contents pane offers this too; the customize tree needs its own node.
            workspaceTVItem = customizeTreeViewControl.TreeView.FindTreeViewItemByTag(workspaceTVItem.Workspace) as WorkspaceTVItem ?? workspaceTVItem;
            IsCustomizingWorkspace = true;
            commandListControl.IsEnabled = false;
            CustPagePropertyControl.Clear();
            rightTabControl.SelectedIndex = (int)CUITabIndex.Workspaces;
            workspaceTreeViewControl.reinitWorkspaceTreeView(workspaceTVItem, null);
            customizeTreeViewControl.EnterCustomizeWorkspaceMode(workspaceTVItem);
        }

        public void ExitCustomizeWorkspaceMode()
        {
            if (!IsCustomizingWorkspace)
                return;
            customizeTreeViewControl.ExitCustomizeWorkspaceMode();
            workspaceTreeViewControl.toolbarPreview.Visibility = Visibility.Collapsed;
            commandListControl.IsEnabled = true;
            IsCustomizingWorkspace = false;
            handleCustomizeTreeViewItemSelected(false);
        }

        #endregion

        #region Quick properties

        public void UpdateObjectTypesView()
        {
            quickPropertyControl.UpdateObjectTypesView();
        }

        /// <summary>
        /// The node of an object type (or subtype) in the quick properties' type tree, if shown.
        /// </summary>
        public TreeViewItem FindTreeViewItem(ObjectType objectType)
        {
            ItemsControl types = quickPropertyControl.entityInfoTreeView;
            ObjectSubtype subtype = objectType as ObjectSubtype;
            if (subtype != null)
                types = types.ItemContainerGenerator.ContainerFromItem(subtype.ParentObjectType) as TreeViewItem;
            return types?.ItemContainerGenerator.ContainerFromItem(objectType) as TreeViewItem;
        }

        /// <summary>
        /// Selects an object type in the quick properties' type tree, expanding its parent type.
        /// </summary>
        public void SetObjectTypeAsCurrentSelection(ObjectType objectType)
        {
            ObjectSubtype subtype = objectType as ObjectSubtype;
            if (subtype != null && quickPropertyControl.entityInfoTreeView.ItemContainerGenerator.ContainerFromItem(subtype.ParentObjectType) is TreeViewItem parent)
            {
                parent.IsExpanded = true;
                parent.UpdateLayout();
            }
            TreeViewItem node = FindTreeViewItem(objectType);
            if (node != null)
            {
                node.IsSelected = true;
                node.BringIntoView();
            }
        }

        #endregion

        #region Find and replace

        /// <summary>
        /// Asks for a text and finds it in the names, descriptions, commands and aliases of the
        /// tree's elements, replacing it where asked; the elements found are selected.
        /// </summary>
        public void doFindReplace(MultiSelectTreeView tree, bool replace, string searchText = null)
        {
            FindReplaceWindow dialog = new FindReplaceWindow(replace, searchText) { Owner = this };
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.SearchText))
                return;

            ArrayList found = new ArrayList();
            HashSet<Tuple<object, string>> replaced = new HashSet<Tuple<object, string>>();
            foreach (object item in tree.Items)
                findIn(item as CUITVItem, dialog, found, replaced);

            if (found.Count == 0)
            {
                ShowAlert(string.Format(LocalResources.GetString("IDS_TextNotFound"), dialog.SearchText));
                return;
            }
            tree.SelectItems(found);
            CustPagePropertyControl.Refresh();
        }

        /// <summary>
        /// replaced holds the object and member of each replaced property, so that a member shown
        /// by several nodes, such as a shared command's, is replaced once in a run.
        /// </summary>
        private static void findIn(CUITVItem item, FindReplaceWindow dialog, ArrayList found, HashSet<Tuple<object, string>> replaced)
        {
            if (item == null)
                return;
            CustomizationElement element = item.Tag as CustomizationElement;
            if (element != null && item.CUIFile != null)
            {
                PropertyBagWithObjects bag = new PropertyBagWithObjects(item.CUIFile);
                element.FillPropertyBag(bag);
                bag.SetCurrentTreeViewItem(item);
                // searchFor lower-cases only the values, so the term is passed in lower case.
                string searchText = dialog.IgnoreCase ? dialog.SearchText.ToLower() : dialog.SearchText;
                ArrayList results = bag.searchFor(searchText, dialog.IgnoreCase, true);
                if (results != null)
                {
                    found.Add(item);
                    if (dialog.ReplaceText != null && !item.CUIFile.ReadOnly)
                    {
                        for (int i = 0; i < results.Count; i += 2)
                        {
                            PropertySpecWithMemberNameAndObject propertySpec = (PropertySpecWithMemberNameAndObject)results[i];
                            if (!replaced.Add(Tuple.Create(propertySpec.Obj, propertySpec.MemberName)))
                                continue;
                            ArrayList positions = (ArrayList)results[i + 1];
                            int spec = bag.Properties.IndexOf(propertySpec);
                            for (int occurrence = 0; occurrence < positions.Count; occurrence++)
                                bag.replaceIn(searchText, dialog.ReplaceText, spec, occurrence, positions, true);
                        }
                        bag.markDirtyAndUpdate(element);
                    }
                }
            }
            item.loadSubTVItems();
            foreach (object child in item.Items)
                findIn(child as CUITVItem, dialog, found, replaced);
        }

        #endregion
    }
}
