/*
 * Hosts the customization tree and its file selector, and keeps both in step with a main
 * customization document and the partial documents it lists. OnOpenAllCUIXs opens the main
 * document, loads each listed partial, merges it into the main file and rebuilds the tree and the
 * selector; the selector, open and save buttons then switch the tree between all files, the main
 * file only, or one partial. Most methods rely on MainCUIDoc being set first and return early
 * while it or the tree is missing. While a workspace is being customized, the tree's check boxes
 * are written into that workspace and file switching, drag and drop and saving are turned off
 * until the mode is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using EvnoTec.ZaldeLix.ApplicationServices;
using EvnoTec.ZaldeLix.Ribbon;
using EvnoTec.ZaldeLix.Runtime;
using EvnoTec.ZaldeLix.DatabaseServices;

namespace EvnoTec.ZaldeLix.Customization
{
    #region CustomizeTreeViewControl class

    public partial class CustomizeTreeViewControl : UserControl
    {
        /// <summary>
        /// Set only by OnOpenAllCUIXs; stays null until then and also when opening fails, which is
        /// why many methods below check it before use.
        /// </summary>
        internal Document MainCUIDoc
        {
            get;
            private set;
        }

        /// <summary>
        /// Partial documents opened through this control, used to tell whether a document just
        /// opened is already merged so it is not added twice.
        /// </summary>
        internal ArrayList PartialCUIDocs { get; private set; } = new ArrayList();

        /// <summary>
        /// Set on entering workspace customization; while it is null, afterCheckUncheck returns at
        /// once and selection changes show no toolbar preview.
        /// </summary>
        internal CUITVItem SelectedWorkspaceTVItem
        {
            get;
            private set;
        }

        internal MultiSelectTreeView TreeView
        {
            get
            {
                return this.multiSelectTreeView;
            }
        }

        public ComboBox FileSelector
        {
            get
            {
                return this.fileSelector;
            }
        }

        /// <summary>
        /// Null while no main document is loaded, so callers need not check MainCUIDoc themselves.
        /// </summary>
        public CustomizationSection MainCUIFile
        {
            get
            {
                return this.MainCUIDoc != null ? this.MainCUIDoc.CUIFile : null;
            }
        }

        /// <summary>
        /// Both images are created once when the type is first used and shared by every instance of
        /// the control.
        /// </summary>
        public static System.Windows.Media.ImageSource ImageOpen = RibbonUtil.GetImageSource(null, null, "ZWRC_OPEN", false, 
            RibbonUtil.ImageColorTheme.Dark, false);
        public static System.Windows.Media.ImageSource ImageSave = RibbonUtil.GetImageSource(null, null, "ZWRC_SAVE", false, 
            RibbonUtil.ImageColorTheme.Dark, false);

        //constructor
        public CustomizeTreeViewControl()
        {
            // Must run before the tooltips are set, because openButton and saveButton only exist
            // once the markup has been loaded.
            this.InitializeComponent();
            this.openButton.ToolTip = LocalResources.GetString("ID_CUI3534");
            this.saveButton.ToolTip = LocalResources.GetString("ID_CUI3598");
        }

        /// <summary>
        /// Expands and selects the toolbar or panel whose UID is toolbarUid under the menu group's
        /// top item, and stops quietly at the first piece it cannot find.
        /// </summary>
        internal void SelectInitialToolbarTVItem(string menuGroup, string toolbarUid)
        {
            if (this.MainCUIDoc == null || menuGroup == null || toolbarUid == null)
            {
                return;
            }

            // The section is the main file when its menu group name matches, otherwise the partial
            // registered under that menu group name; with neither, nothing is selected.
            CustomizationSection cui = null;
            if (this.MainCUIDoc.CUIFile.MenuGroup.Name == menuGroup)
            {
                cui = this.MainCUIDoc.CUIFile;
            }
            else if (cui == null)
            {
                cui = this.MainCUIDoc.CUIFile.getPartialCUI(menuGroup);
            }

            if (cui == null)
            {
                return;
            }

            CUITVItem cuitvItem = this.TreeView.FindTreeViewItem(menuGroup);
            if (cuitvItem == null)
            {
                return;
            }

            // Both lookups search only the direct children of the menu group's item, by their
            // localized header text.
            CUITVItem item = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3729"), cuitvItem.Items);
            if (item == null)
            {
                return;
            }

            item.IsExpanded = true;

            CUITVItem item2 = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("IDS_PANEL"), cuitvItem.Items);
            if (item2 != null)
            {
                item2.IsExpanded = true;
            }

            // Only a Toolbar or Panel is selected; any other object found for the UID, or none,
            // leaves the selection unchanged.
            object obj = cui.getMenuObj(toolbarUid);
            if (obj is Toolbar || obj is Panel)
            {
                cuitvItem = this.TreeView.FindTreeViewItemByTag(obj);
                if (cuitvItem != null)
                {                    
                    cuitvItem.IsExpanded = true;
                    cuitvItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The partials are loaded writable (makeReadOnly is false) before the tree is built, so
        /// the all-files view already holds them; the workspace state is initialized even when the
        /// main file failed to open.
        /// </summary>
        internal void OnOpenAllCUIXs(bool addToFileSelector = true)
        {
            this.MainCUIDoc = Document.OpenMainCUIFile();
            if (this.MainCUIDoc != null)
            {
                this.loadAllPartialCUIXs(this.MainCUIDoc,false);
                this.showAllCustomizationFiles();
                if (addToFileSelector)
                {
                    this.addFile(this.MainCUIDoc);
                }
            }
            MainWindow.initWSCURRENT();
        }

        //get all the cuix files in the same folder as this CUI
        private void loadAllPartialCUIXs(Document mainDoc, bool makeReadOnly)
        {
            if (mainDoc == null)
            {
                return;
            }

            ArrayList files = getPartialFiles(mainDoc);
            // Names without an extension are skipped, and any exception is swallowed inside the
            // loop, so one file that fails to open does not stop the rest from loading.
            foreach (string file in files)
            {
                try
                {
                    if (Path.HasExtension(file))
                    {
                        Document doc = Document.OpenFileForPartial(file, makeReadOnly);
                        if (doc != null)
                        {
                            this.PartialCUIDocs.Add(doc);
                            mainDoc.CUIFile.addPartialCUIToHashtable(doc.CUIFile);
                            this.addFile(doc);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns lowercased copies of the partial file names listed by the main file; the list is
        /// empty when there is no main document or no list.
        /// </summary>
        private ArrayList getPartialFiles(Document mainDoc)
        {
            ArrayList allPartialFiles = new ArrayList();

            if (mainDoc != null && mainDoc.CUIFile.PartialCuiFiles != null)
            {
                foreach (string file in mainDoc.CUIFile.PartialCuiFiles)
                {
                    allPartialFiles.Add(file.ToLower());
                }
            }

            return allPartialFiles;
        }

        //add file disregarding if it's a main cui or a partial cui
        private void addFile(Document doc)
        {
            ArrayList loadedPartialFiles = this.getLoadedPartialFiles(Document.MainCuiDoc);
            if (doc.Filename != null)
            {
                MainWindow.AddFile(loadedPartialFiles, doc);
            }

            MainWindow.InitFileSelector(this.fileSelector, loadedPartialFiles);
            MainWindow.SelectFile(this.fileSelector, doc.Filename);
        }

        /// <summary>
        /// Rows 0 and 1 are reselected by position; rows from index 2 on are reselected by the file
        /// name in column 1, so after the rebuild the same file is found wherever it now sits. With
        /// nothing selected (index -1) nothing is rebuilt.
        /// </summary>
        internal void updateFileSelector()
        {
            var curIndex = this.fileSelector?.SelectedIndex ?? -1;
            if (curIndex < 0)
            {
                return;
            }

            if (curIndex < 2)
            {
                updateFileSelectorByIndex();
                return;
            }

            updateFileSelectorByFileName();
        }

        internal void updateFileSelectorByFileName()
        {
            // Returns when there is no selector, the selected item is not a DataRowView, or its
            // row has no values.
            if (!((this.fileSelector?.SelectedItem as DataRowView)?.Row?.ItemArray?.Length > 0))
            {
                return;
            }

            string curFileName = (this.fileSelector.SelectedItem as DataRowView).Row.ItemArray[1].ToString();
            if (string.IsNullOrEmpty(curFileName))
            {
                return;
            }
            
            var files = this.getLoadedPartialFiles(Document.MainCuiDoc);
            MainWindow.InitFileSelector(this.fileSelector, files);
            MainWindow.SelectFile(this.fileSelector, curFileName);
        }

        internal void updateFileSelectorByIndex()
        {
            // The index is read before the rebuild, because InitFileSelector replaces the items
            // the selection pointed at.
            var curIndex = this.fileSelector?.SelectedIndex ?? -1;
            if (curIndex < 0)
            {
                return;
            }
            var files = this.getLoadedPartialFiles(Document.MainCuiDoc);
            
            MainWindow.InitFileSelector(this.fileSelector, files);
            MainWindow.SelectFile(this.fileSelector, curIndex);
        }

        //get the CUIX that have been opened, include MainCUI
        private ArrayList getLoadedPartialFiles(Document mainDoc)
        {
            ArrayList loadedFiles = new ArrayList();

            if (mainDoc?.CUIFile?.PartialCuiFiles == null)
            {
                return loadedFiles;
            }

            // Decide if a partial file has been loaded
            foreach (string file in mainDoc.CUIFile.PartialCuiFiles)
            {
                if (Document.GetPartialDocument(file) != null)
                {
                    loadedFiles.Add(file.ToLower());
                }
            }

            return loadedFiles;
        }

        /// <summary>
        /// Shows every file in one tree, rebuilds the command list from all of them, and points the
        /// selector at the main file.
        /// </summary>
        private void showAllCustomizationFiles()
        {
            if (this.TreeView == null)
            {
                return;
            }

            this.TreeView.init(MainCUIDoc.CUIFile,MultiSelectTreeView.TreeViewMode.AllFiles);
            //update commandslist
            MainWindow.Instance?.initCommandListByAllCUIXs();
            MainWindow.SelectFile(this.fileSelector, MainCUIDoc.CUIFile.CUIFileName);
        }

        /// <summary>
        /// Clears the tree before init, shows only the main file, selects its first item and fills
        /// the command list from the main document alone.
        /// </summary>
        private void showMainOnly()
        {
            if (this.TreeView == null)
            {
                return;
            }

            this.multiSelectTreeView.Clear();
            this.TreeView.init(this.MainCUIDoc.CUIFile, MultiSelectTreeView.TreeViewMode.MainFile);
            this.TreeView.FirstItem.IsSelected = true;

            MainWindow.Instance.PopulateCustomizeTabCommandList(this.MainCUIDoc);

            MainWindow.SelectMainFile(this.fileSelector, this.MainCUIDoc.CUIFile.CUIFileName);
        }

        //Load a customization
        private void showPartialAsStandalone(string filename)
        {
            if (this.TreeView == null)
            {
                return;
            }

            Document doc = Document.GetPartialDocument(filename);
            if (doc != null)
            {
                this.multiSelectTreeView.Clear();
                this.TreeView.init(doc.CUIFile, MultiSelectTreeView.TreeViewMode.PartialFile);
                this.TreeView.FirstItem.IsSelected = true;

                MainWindow.Instance.PopulateCustomizeTabCommandList(doc);

                MainWindow.SelectFile(this.fileSelector, doc.CUIFile.CUIFileName);
            }
        }

        /// <summary>
        /// Shows doc alone in the tree with its first top item selected, while the selector is
        /// pointed at the main file's name.
        /// </summary>
        private void showPartial(Document doc)
        {
            if (this.TreeView == null)
            {
                return;
            }

            this.multiSelectTreeView.Clear();
            this.TreeView.init(doc.CUIFile, MultiSelectTreeView.TreeViewMode.PartialFile);
            (this.TreeView.Items[0] as TreeViewItem).IsSelected = true;

            MainWindow.Instance?.PopulateCustomizeTabCommandList(doc);

            MainWindow.SelectFile(this.fileSelector, MainCUIDoc.CUIFile.CUIFileName);
        }

        internal void OnRepopulate()
        {
            this.showAllCustomizationFiles();
        }

        /// <summary>
        /// Returns without opening anything when there is no main customization file.
        /// </summary>
        private void openButtonClicked(object sender, RoutedEventArgs e)
        {
            bool mainCuiOpened = true;

            Document doc = null;
            if (Document.MainCuiFile != null)
            {
                doc = Document.OpenFileForPartial();
            }
            else
            {
                return;
            }

            if (doc != null)
            {
                if (mainCuiOpened)
                {
                    //Open a new file
                    if (!this.PartialCUIDocs.Contains(doc))
                    {
                        using (EvnoTec.ZaldeLix.ApplicationServices.Core.Application.UserConfigurationManager.OpenDialogSection(this)) //Punch a hole for QSave timer
                        {
                            // Warns when the partial carries workspaces; the merge still goes
                            // ahead.
                            bool showInfo = doc.CUIFile?.Workspaces != null && doc.CUIFile.Workspaces.Count > 0;
                            if (showInfo)
                            {
                                //The partial customization file contains workspaces. Workspaces are not merged with the base system customization file.
                                string message = LocalResources.GetString("IDS_IgnoreWorkspaceInfo");
                                MainWindow.ShowAlert(message);
                            }

                            this.PartialCUIDocs.Add(doc);
                            this.MainCUIDoc.CUIFile.AddPartialMenu(doc.CUIFile);
                            this.showPartial(doc);
                            this.addFile(doc);
                        }
                    }
                    // The tree is rebuilt with the opened document whether or not it was new, and
                    // the shortcut key list is flagged to refresh.
                    this.multiSelectTreeView.Clear();
                    this.TreeView.init(doc.CUIFile, MultiSelectTreeView.TreeViewMode.PartialFile);
                    ShortcutKeyListInterface.NeedUpdate = true;
                }

                //When customizing workspace, will sync the file to the current ws file            
                if (MainWindow.Instance != null && MainWindow.Instance.IsCustomizingWorkspace)
                {
                    MainWindow.Instance.workspaceTreeViewControl.SetWSTree2CUIXMode(true);
                }
            }
        }

        /// <summary>
        /// Saves the main document first, then every document in Document.PartialDocuments, and
        /// brings the hosting window back to the front.
        /// </summary>
        private void saveButtonClicked(object sender, RoutedEventArgs e)
        {
            MainWindow.SaveDocument(this.MainCUIDoc, false);
            
            foreach (Document doc in Document.PartialDocuments)
            {
                MainWindow.SaveDocument(doc, false);
            }

            Window.GetWindow(this)?.Activate();
        }

        /// <summary>
        /// Opens a partial and merges its menus without merging its workspaces, then rebuilds the
        /// selector; returns the document, or null when nothing was opened, it is already in
        /// PartialCUIDocs, or there is no main file.
        /// </summary>
        internal Document OnReopen()
        {
            Document doc = Document.OpenFileForPartial();
            if (doc != null && this.PartialCUIDocs?.Contains(doc) != true &&
                this.MainCUIDoc?.CUIFile != null)
            {
                this.MainCUIDoc.CUIFile.AddPartialMenu_NoWorkspaceMerge(doc.CUIFile);
                this.initFileSelector();
                return doc;
            }

            return null;
        }

        internal void OnOpen()
        {
            this.openButtonClicked(null, null);
        }

        /// <summary>
        /// The selected row is remembered before repopulating, because OnRepopulate points the
        /// selector at the main file.
        /// </summary>
        internal void OnRepopulateKeepCurrent()
        {
            if (this.FileSelector == null)
            {
                return;
            }

            DataRowView curItem = (this.FileSelector.SelectedItem as DataRowView);

            this.OnRepopulate();

            this.FileSelector.SelectedItem = curItem;
            // Calling the handler directly reloads the view for the restored row; with null event
            // args it skips marking the event handled.
            this.fileSelectorSelectionChanged(this.FileSelector, null);
        }

        /// <summary>
        /// Each call with true adds one more subscription, so enabling twice without disabling runs
        /// the handler twice per change.
        /// </summary>
        public void SelectionChangedEnable(bool isEnable)
        {
            if (this.FileSelector == null)
            {
                return;
            }

            if (isEnable)
            {
                this.FileSelector.SelectionChanged += this.fileSelectorSelectionChanged;
            }
            else
            {
                this.FileSelector.SelectionChanged -= this.fileSelectorSelectionChanged;
            }
        }

        /// <summary>
        /// Column 0 of the selected row holds the displayed name and column 1 the file name.
        /// </summary>
        private void fileSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView rowView = this.fileSelector.SelectedItem as DataRowView;
            if (rowView != null)
            {
                string displayedName = rowView.Row.ItemArray[0] as string;
                string fileName = rowView.Row.ItemArray[1] as string;
                // The open, save and show-all rows are recognised by their localized display text;
                // any other row is a file, matched against the main file name ignoring case with
                // the invariant culture, or else shown as a standalone partial.
                if (LocalResources.GetString("ID_CUI3008") == displayedName) // Open...
                {
                    this.openButtonClicked(null, null);
                }
                else if (LocalResources.GetString("ID_CUI3010") == displayedName) // Save...
                {
                    this.saveButtonClicked(null, null);
                }
                else if (LocalResources.GetString("ID_CUI3597") == displayedName) // Show all customization files
                {
                    showAllCustomizationFiles();
                }
                else if (String.Compare(fileName, MainCUIDoc.Filename, true /*ignoreCase*/, CultureInfo.InvariantCulture) == 0)
                {
                    this.showMainOnly();
                }
                else
                {
                    this.showPartialAsStandalone(fileName);
                }
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }


        internal void initFileSelector()
        {
            MainWindow.InitFileSelector(this.FileSelector, this.getLoadedPartialFiles(Document.MainCuiDoc));
        }

        /// <summary>
        /// Writes one check box change into the workspace being customized, then refreshes the
        /// workspace tree with every workspace element it touched and raises the workspace's
        /// modified event.
        /// </summary>
        internal void afterCheckUncheck(CUITVItem cUITVItem)
        {
            if (this.SelectedWorkspaceTVItem == null || cUITVItem == null)
            {
                return;
            }

            // Changes are always written into the main file's section, including for items that
            // come from a partial file.
            CustomizationSection cui = this.MainCUIDoc.CUIFile;
            Workspace ws = this.SelectedWorkspaceTVItem.Tag as Workspace;
            ArrayList newWSObjList = new ArrayList();

            //when updating workspace, will sync current ws file
            cui.SetWorkspacesAreModified();

            // Modify the underlying CuiElement model
            try
            {
                // A single toolbar gets a workspace entry only when it is checked; Display becomes
                // 1 when checked and 0 otherwise.
                if (cUITVItem is ToolbarTVItem toolbarItem)
                {
                    WorkspaceToolbar temp = cui.FindWSToolbar(ws, toolbarItem.Tag as Toolbar, toolbarItem.CUIFile.MenuGroup.Name);
                    if (temp == null && toolbarItem.CheckBoxChecked == true)
                    {
                        temp = cui.CreateWSToolbar(ws, toolbarItem.Tag as Toolbar, toolbarItem.CUIFile);
                    }
                    temp.Display = toolbarItem.CheckBoxChecked == true ? 1 : 0;
                    newWSObjList.Add(temp);
                }
                else if (cUITVItem is ToolbarsTVItem)
                {
                    // For a toolbar group every child toolbar gets a workspace entry, created when
                    // missing, with Display taken from that child's own check box.
                    foreach (CUITVItem item in cUITVItem.Items)
                    {
                        WorkspaceToolbar temp = cui.FindWSToolbar(ws, item.Tag as Toolbar, item.CUIFile.MenuGroup.Name);
                        if (temp == null)
                        {
                            temp = cui.CreateWSToolbar(ws, item.Tag as Toolbar, item.CUIFile);
                        }
                        temp.Display = item.CheckBoxChecked == true ? 1 : 0;
                        newWSObjList.Add(temp);
                    }
                }
                else if (cUITVItem is QATToolbarTVItem)
                {
                    // A checked quick access toolbar with no entry is created and fires its own
                    // modified event; unchecking removes the workspace's quick access toolbar.
                    WorkspaceQuickAccessToolbar temp = cui.FindWSQuickAccessToolbar(ws, cUITVItem.Tag as QuickAccessToolbar, 
                        cUITVItem.CUIFile.MenuGroup.Name);
                    if (temp == null && cUITVItem.CheckBoxChecked == true)
                    {
                        temp = cui.CreateWSQuickAccessToolbar(ws, cUITVItem.Tag as QuickAccessToolbar, cUITVItem.CUIFile);
                        //because QuickAccessToolbar is stored in Workspace not WorkspaceElement, "FindWSAncestor()" not working
                        //use FireModifiedEvent to update the state to show "save" button
                        temp.FireModifiedEvent();
                    }
                    else if (cUITVItem.CheckBoxChecked == false)
                    {
                        ws.WorkspaceQuickAccessToolbar = null;
                    }

                    newWSObjList.Add(temp);
                }
                else if (cUITVItem is MenuTVItem)
                {
                    // A menu entry is created when missing, checked or not, and Display follows
                    // the check box.
                    WorkspacePopMenu temp = cui.FindWSPop(ws, cUITVItem.Tag as PopMenu, cUITVItem.CUIFile.MenuGroup.Name);
                    if (temp == null)
                    {
                        temp = cui.CreateWSPop(ws, cUITVItem.Tag as PopMenu, cUITVItem.CUIFile.MenuGroup.Name);
                    }
                    temp.Display = cUITVItem.CheckBoxChecked == true ? 1 : 0;
                    newWSObjList.Add(temp);
                }
                else if (cUITVItem is MenusTVItem)
                {
                    // For a menu group every child menu gets an entry, and each takes the group's
                    // check state, not its own.
                    foreach (CUITVItem item in cUITVItem.Items)
                    {
                        WorkspacePopMenu temp = cui.FindWSPop(ws, item.Tag as PopMenu, item.CUIFile.MenuGroup.Name);
                        if (temp == null)
                        {
                            temp = cui.CreateWSPop(ws, item.Tag as PopMenu, item.CUIFile.MenuGroup.Name);
                        }
                        temp.Display = cUITVItem.CheckBoxChecked == true ? 1 : 0;
                        newWSObjList.Add(temp);
                    }
                }
                else if (cUITVItem is RibbonTabSourceTVItem)
                {
                    //need to handle Duplicated ID condition, i.e. As if under a different MenuGroup
                    //If it does not exist in any ws, should add both to default ws and current ws
                    //Do not use "Find", add member in the WorkspaceElementCollection instead
                    RibbonTabSourceTVItem tsItem = (cUITVItem as RibbonTabSourceTVItem);
                    bool isOtherDocument = tsItem.TabSource.CustomizationSection != cui;

                    // Checking merges the tab into the workspace and collects every workspace tab
                    // returned; unchecking removes it.
                    if (cUITVItem.CheckBoxChecked == true)
                    {
                        ICollection workspaceTabs = cui.MergeOrAddTabToWorkspace(ws, tsItem.TabSource);
                        if (workspaceTabs != null && workspaceTabs.Count != 0)
                        {
                            foreach (object workspaceTab in workspaceTabs)
                            {
                                newWSObjList.Add(workspaceTab);
                            }
                        }
                    }
                    else
                    {
                        cui.RemoveTabFromWorkspace(ws, tsItem.TabSource);
                    }
                }
                else if (cUITVItem is RootRibbonTabsTVItem)
                {
                    // The group's check state is applied to every child tab.
                    RootRibbonTabsTVItem tabsItem = cUITVItem as RootRibbonTabsTVItem;
                    foreach (CUITVItem item in cUITVItem.Items)
                    {
                        RibbonTabSourceTVItem tsItem = item as RibbonTabSourceTVItem;
                        if (cUITVItem.CheckBoxChecked == true)
                        {
                            ICollection workspaceTabs = cui.MergeOrAddTabToWorkspace(ws,
                                tsItem.TabSource);
                            if (workspaceTabs != null)
                            {
                                foreach (object workspaceTab in workspaceTabs)
                                {
                                    newWSObjList.Add(workspaceTab);
                                }
                            }
                        }
                        else
                        {
                            cui.RemoveTabFromWorkspace(ws, tsItem.TabSource);
                        }
                    }
                }
            }
            catch(System.Exception e) { e.GetHashCode();}

            MainWindow.Instance.workspaceTreeViewControl.reinitWorkspaceTreeView(this.SelectedWorkspaceTVItem as WorkspaceTVItem, newWSObjList);

            ws.FireModifiedEvent();
        }

        /// <summary>
        /// Puts the tree into workspace customization for one workspace; it must be paired with
        /// ExitCustomizeWorkspaceMode, which removes the selection handler added here.
        /// </summary>
        public void EnterCustomizeWorkspaceMode(WorkspaceTVItem workspaceTVItem)
        {
            if (workspaceTVItem == null || this.TreeView == null)
            {
                return;
            }

            Workspace ws = workspaceTVItem?.Workspace;

            this.TreeView.InvalidMultiSelect = true;

            TreeView.SelectedItemChanged += this.SelectedItemChangedWhenCustomizingWorkspace;

            //get it in the new tree
            this.SelectedWorkspaceTVItem = this.TreeView.FindTreeViewItem(workspaceTVItem);
            this.SelectedWorkspaceTVItem.IsSelected = true;
            // The check boxes set here show the workspace as it is; they run no check handler.
            CUITVItem.InvalidCheckedUnCheckedProcessing = true;
            // Each top item is expected to be a MainCUIFileTVItem; the cast in the foreach throws
            // otherwise.
            foreach (MainCUIFileTVItem mainTVItem in this.TreeView.Items)
            {
                mainTVItem.EnterCustomizeWorkspaceMode(ws);                
            }
            CUITVItem.InvalidCheckedUnCheckedProcessing = false;

            // File switching, opening, saving and drag and drop stay off while the mode lasts, so
            // the tree cannot be swapped or reshaped under the workspace being edited.
            this.FileSelector.IsEnabled = false;
            this.openButton.IsEnabled = false;
            this.saveButton.IsEnabled = false;
            this.TreeView.AllowDrop = false;
            this.TreeView.AllowDrag = false;
            this.TreeView.OverrideContextMenu = true;
        }

        /// <summary>
        /// Undoes EnterCustomizeWorkspaceMode in reverse, then reselects the workspace item.
        /// </summary>
        public void ExitCustomizeWorkspaceMode()
        {
            if (this.TreeView == null)
            {
                return;
            }

            TreeView.SelectedItemChanged -= this.SelectedItemChangedWhenCustomizingWorkspace;
            this.TreeView.InvalidMultiSelect = false;

            foreach (MainCUIFileTVItem mainTVItem in TreeView.Items)
            {
                mainTVItem.ExitCustomizeWorkspaceMode();
            }

            //keep the return state
            ArrayList tempTVItems = new ArrayList();
            foreach (TreeViewItem item in this.TreeView.Items)
            {
                tempTVItems.Add(item);
            }
            this.TreeView.Clear();
            foreach (TreeViewItem item in tempTVItems)
            {
                TreeView.Items.Add(item);
            }

            this.FileSelector.IsEnabled = true;
            this.openButton.IsEnabled = true;
            this.saveButton.IsEnabled = true;
            this.TreeView.AllowDrop = true;
            this.TreeView.AllowDrag = true;
            this.TreeView.OverrideContextMenu = false;

            this.SelectedWorkspaceTVItem.IsSelected = true;
        }

        /// <summary>
        /// In workspace mode a selection only updates the toolbar preview; otherwise it is passed
        /// to the main window.
        /// </summary>
        internal void handleTreeViewItemSelected()
        {
            if (MainWindow.Instance?.IsCustomizingWorkspace == true)
            {
                this.SelectedItemChangedWhenCustomizingWorkspace(null, null);
            }
            else
            {
                MainWindow.Instance.handleCustomizeTreeViewItemSelected(false);
            }
        }

        /// <summary>
        /// Shows the preview only for a single toolbar item; any other selected item hides it, and
        /// nothing changes while no workspace item or preview exists.
        /// </summary>
        private void SelectedItemChangedWhenCustomizingWorkspace(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
           if (this.SelectedWorkspaceTVItem == null || MainWindow.Instance?.workspaceTreeViewControl?.toolbarPreview == null)
            {
                return;
            }

            CUITVItem tvItem = null;
            if (this.TreeView?.SelectedItem != null)
            {
                tvItem = this.TreeView.SelectedItem;
            }
            if (tvItem == null)
            {
                return;
            }

            if (tvItem is ToolbarTVItem)
            {
                MainWindow.Instance.workspaceTreeViewControl.toolbarPreview.Visibility = Visibility.Visible;
                MainWindow.Instance.workspaceTreeViewControl.toolbarPreview.Toolbar = tvItem.Tag as Toolbar;
                MainWindow.Instance.workspaceTreeViewControl.toolbarPreview.UpdatePreview();
            }
            else
            {
                MainWindow.Instance.workspaceTreeViewControl.toolbarPreview.Visibility = Visibility.Collapsed;
            }
        }
    }

#endregion CustomizeTreeViewControl class
}
