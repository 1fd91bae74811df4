/*
 * Shows one partial customization file loaded under a main file as a tree node, and gives it
 * context menu commands to unload, save as, restore or reset that file. Unload removes the file's
 * entry from the parent file's partial list and drops the document. It then detaches this node,
 * and when the file selector sits on its first or second entry it also rebuilds the command lists.
 * Restore and Reset each ask for confirmation, then share handleRestoreReset. That method rolls
 * back the document, renames the command type if the menu group changed, repopulates the tree and
 * scrolls back to the same document's node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Interop;
using EvnoTec.ZaldeLix.Interop.Common;


namespace EvnoTec.ZaldeLix.Customization
{
    ///<summary>
    ///Represents the partical CUI in the Customize CUI tree view
    ///</summary>
    internal class PartialCUIFileTVItem : MainCUIFileTVItem
    {
        /// <summary>
        /// Pairs this node type with AllowedDropLocation.Brother, so dragged partial file nodes are
        /// placed beside this one and never nested inside it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(PartialCUIFileTVItem), AllowedDropLocation.Brother),
        };

        public PartialCUIFileTVItem(string file, CustomizationSection custSection)
            : base(custSection, TreeViewItemType.PartialCUIFile, TreeViewItemIconType.PartialCUIFile)
        {
            string name = CUIFile != null ? CUIFile.MenuGroupName : Header.ToString();

            // Handlers read the section back through Tag as CustomizationSection, so the
            // constructor must set it.
            Tag = custSection;
        }

        /// <summary>
        /// A drop onto a partial file node changes the order of its siblings, so the work goes to
        /// parentHandleReordering and the container above this node.
        /// </summary>
        internal override ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            // Every editing command shares IsEditEnable, while Restore and Reset below are enabled
            // by document state instead.
            bool bEnable = IsEditEnable;
            // Keeps only the file name and upper-cases it before it is formatted into the labels
            // of Unload, Restore and Reset, for example a section file "C:\dir\Extra.cuix" gives
            // "EXTRA.CUIX".
            string lowCaseAlias = System.IO.Path.GetFileName(CUIFile.CUIFileName).ToUpper();

            addContextMenuItemEx(cm, string.Format(LocalResources.GetString("ID_CUI3535"), lowCaseAlias), new System.Windows.RoutedEventHandler(commandUnload), bEnable);

            addContextMenuItem(cm, "ID_CUI3010", new RoutedEventHandler(commandSaveAs), bEnable);

            addContextMenuItemSeparator(cm);
            addContextMenuItem(cm, "ID_MENU0020", new RoutedEventHandler(commandNewMenu), bEnable);
            addContextMenuItem(cm, "ID_MENU0017", new RoutedEventHandler(commandNewToolbar), bEnable);
            addContextMenuItem(cm, "ID_MENU0022", new RoutedEventHandler(commandNewShortcutMenu), bEnable);
            addContextMenuItemSeparator(cm);
            addContextMenuItem(cm, "ID_CUI3403", new RoutedEventHandler(commandRename), IsEditEnable);
            // Restore and Reset follow CUIFileDoc.CanBeRestored and CanBeReset and do not depend
            // on IsEditEnable.
            addContextMenuItemEx(cm, string.Format(LocalResources.GetString("ID_CUI3525"), lowCaseAlias), new RoutedEventHandler(commandRestore), CUIFileDoc.CanBeRestored);
            addContextMenuItemEx(cm, string.Format(LocalResources.GetString("ID_CUI3526"), lowCaseAlias), new RoutedEventHandler(commandReset), CUIFileDoc.CanBeReset);
        }

        private void commandSaveAs(object sender, EventArgs e)
        {
            // The name the document is listed under is kept because Save As changes it; the parent
            // must swap the old name for the new one.
            Document doc = CUIFileDoc;
            string lastMenuName = doc?.Filename;
            if (doc != null)
            {
                // When SaveDocumentAs returns false, the parent's list and the file selector are
                // left as they were.
                if (MainWindow.SaveDocumentAs(doc))
                {
                    // After saving, CUIFile.CUIFileName holds the new name, and it is passed
                    // together with the name captured before the save.
                    Parent.CUIFile.ReplacePartialMenuName(CUIFile.CUIFileName, lastMenuName);

                    CustomizeTreeViewControl ctl = MainWindow.Instance?.customizeTreeViewControl;
                    MainWindow.Instance?.CustomizeTreeView?.updateFileSelector();
                }
            }
        }

        private void commandUnload(object sender, EventArgs e)
        {
            // The parent is captured first because it is still needed after this node is taken out
            // of its Items.
            CUITVItem parentItem = this.Parent;
            CustomizeTreeViewControl ctl = MainWindow.Instance?.customizeTreeViewControl;

            // The file is removed from the parent's partial list before the document is dropped,
            // while CUIFile is still reachable through this node. The list may name the file
            // otherwise than its section (a bare name found on the support path), so the entry
            // is the one that opens this node's document, and it is also the document's key.
            Document doc = CUIFileDoc;
            // Example: if the parent lists "Extra.cuix" while the section holds a full path, the
            // entry chosen is the one whose GetPartialDocument returns this node's document. If no
            // entry matches, the section's own CUIFileName is used.
            string listedName = this.Parent?.CUIFile.PartialCuiFiles.Cast<string>().FirstOrDefault(name => doc != null && Document.GetPartialDocument(name) == doc) ?? CUIFile.CUIFileName;
            this.Parent?.CUIFile.RemovePartialMenu(listedName, this.CUIFile);

            CustomizationSection custSection = this.Tag as CustomizationSection;
            // The menu group is read before the document is removed, with null turned into "", so
            // the command type can still be removed afterwards.
            string menuGrpName = custSection.MenuGroupName != null ? custSection.MenuGroupName : "";
            Document.RemovePartialFile(listedName);
            parentItem?.Items.Remove(this);
            // The rebuild runs only when the selector index is 0 or 1; a missing control or
            // selector counts as -1 and skips it. NeedUpdate marks the shortcut key list for
            // refresh.
            if ((ctl?.FileSelector?.SelectedIndex ?? -1) > -1 && (ctl?.FileSelector?.SelectedIndex ?? -1) < 2)
            {
                MainWindow.Instance?.CustomizeTreeView?.updateFileSelector();
                MainWindow.Instance?.commandListControl?.commandTypeComoBox?.removeCommandType(menuGrpName);
                MainWindow.Instance?.initCommandListByAllCUIXs();
                ShortcutKeyListInterface.NeedUpdate = true;
            }
            menuGrpName = null;
            // The parent container is scrolled into view, since this node no longer exists in the
            // tree.
            parentItem?.BringIntoView(true, false, true);
        }

        private void commandRestore(object sender, EventArgs e)
        {
            // The prompt joins three resource strings and the section's file name with blank lines
            // between them.
            string strMessage = LocalResources.GetString("ID_CUI_RESTORE_4003") + "\n\n"
                        + LocalResources.GetString("ID_CUI_RESTORE_4004") + "\n\n"
                        + LocalResources.GetString("ID_CUI4004") + "\n\n" + (Tag as CustomizationSection)?.CUIFileName;
            // Yes is the default button, and any other answer leaves the file untouched.
            MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(strMessage, LocalResources.GetString("ID_CUI4002"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
            if (messageBoxResult == MessageBoxResult.Yes)
            {
                handleRestoreReset(false);
            }
        }

        private void commandReset(object sender, EventArgs e)
        {
            string strMessage = LocalResources.GetString("ID_CUI_RESET_4003") + "\n\n"
                        + LocalResources.GetString("ID_CUI_RESET_4004") + "\n\n"
                        + LocalResources.GetString("ID_CUI4004") + "\n\n" + (Tag as CustomizationSection)?.CUIFileName;
            MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(strMessage, LocalResources.GetString("ID_CUI4005"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
            if (messageBoxResult == MessageBoxResult.Yes)
            {
                // Reset differs from Restore only in this flag and in the prompt text.
                handleRestoreReset(true);
            }
        }

        /// <summary>
        /// The flag is passed straight to RestoreBackup, where true means reset and false means
        /// restore.
        /// </summary>
        private void handleRestoreReset(bool reset)
        {
            // Nothing is restored unless both the command list control and the tree view exist,
            // because both are updated afterwards.
            if (MainWindow.Instance?.commandListControl == null || MainWindow.Instance.CustomizeTreeView == null) return;
            Dictionary<string, string> updateDict = new Dictionary<string, string>();
            updateDict.Add("PathAndCUIxFileName", CUIFile.CUIFileName);
            // A null group becomes "" so it can be compared and passed on after the restore.
            string oldGroupName = CUIFile.MenuGroupName != null ? CUIFile.MenuGroupName : "";
            // The document is taken before the restore replaces its section, which this node keeps.
            Document doc = CUIFileDoc;
            doc.RestoreBackup(reset);
            // Example: if the group was "ABC" before and is "ABD" after the restore, the command
            // type entry "ABC" is changed to "ABD".
            if (string.Compare(oldGroupName, doc.CUIFile?.MenuGroupName) != 0)
            {
                MainWindow.Instance.commandListControl.commandTypeComoBox?.modifyCommandType(oldGroupName, doc.CUIFile?.MenuGroupName);
            }
            CustomizeTreeViewControl ctl = MainWindow.Instance.CustomizeTreeView;
            // Repopulating builds new nodes, so this node and its siblings are replaced, and the
            // new node has to be found again below.
            ctl.OnRepopulateKeepCurrent();
            // Takes the last child of the first root node as the container that holds the partial
            // files.
            CUITVItem pcuiContainer = (ctl.TreeView.Items[0] as CUITVItem).Items[(ctl.TreeView.Items[0] as CUITVItem).Items.Count - 1] as CUITVItem;
            if (pcuiContainer != null)
            {
                pcuiContainer.IsExpanded = true;
                // Nodes are matched by document rather than by identity, because the repopulated
                // tree holds new node objects.
                foreach(PartialCUIFileTVItem child in pcuiContainer.Items.OfType<PartialCUIFileTVItem>())
                {
                    if (child?.CUIFileDoc == doc)
                    {
                        child.BringIntoView(true, false, true);
                    }
                }
            }
            ShortcutKeyListInterface.NeedUpdate = true;
            oldGroupName = null;
        }
    }
}
