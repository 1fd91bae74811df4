/*
 * Shows, as a tree node, a partial customization file referenced from the main one. Its label is
 * the file's menu group name plus a localized suffix. The context menu offers two actions. Unload
 * detaches the partial file from the parent's section and from the document. Browse lets the user
 * reopen a file and then rebuilds the tree around the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using EvnoTec.ZaldeLix.Customization.ZcContentLoader;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <custom> to be shown in the tree view
    /// </summary> 
   
    internal class UnresolvedCUIFileTVItem : CUIItemTVItem
    {
   
        #region create and init

        internal UnresolvedCUIFileTVItem(CustomizationSection custSection)
            :base(custSection, custSection, TreeViewItemType.UnresolvedCUIFile, TreeViewItemIconType.PartialCUIFile, custSection?.MenuGroupName, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            // With no section, the header keeps whatever the base constructor set.
            if (CUIFile != null)
            {
                Header = CUIFile.MenuGroupName + " (" + LocalResources.GetString("ID_WSNode1") + ")";
            }
        }

        #endregion

        #region context menu

        protected override void addContextMenuItems(ContextMenu cm)
        {
            string filename = null;
            // Any failure here, such as a missing file name, leaves filename null, and the menu
            // entry is still added with it.
            try { filename = Path.GetFileName(CUIFile.CUIFileName).ToUpper(); }
            catch { }
            addContextMenuItemEx(cm, string.Format(LocalResources.GetString("ID_CUI3535"), filename), commandUnload, IsEditEnable);
            addContextMenuItem(cm, "IDS_Browse", commandBrowse, IsEditEnable);
        }

        private void commandUnload(object sender, EventArgs e)
        {
            // The partial menu is removed from the parent's section before the document drops the
            // file, which is found by the file name of the section held in Tag.
            Parent.CUIFile.RemovePartialMenu(CUIFile);
            CustomizationSection tag = Tag as CustomizationSection;
            Document.RemovePartialFile(tag.CUIFileName);

            if (Parent != null)
            {
                // Selection moves to the parent before this node leaves the tree.
                Parent.IsSelected = true;
                Parent.Items.Remove(this);
            }
        }

        private void commandBrowse(object sender, EventArgs e)
        {
            CustomizeTreeViewControl treeView = MainWindow.Instance?.CustomizeTreeView;
            
            if(treeView == null)
            {
                return;
            }

            Document doc = treeView.OnReopen();
            if (doc != null)
            {
                // Kept in a local because this item may be removed from Parent.Items below, and
                // the tree is still searched afterwards.
                MultiSelectTreeView tv = TreeView;
                // The old reference and this node are dropped only when a file with a different
                // base name was chosen, compared case-insensitively. Reopening the same base name
                // keeps them.
                if (!Util.IsEqualNoCase(CUIFile.CUIFileBaseName, doc.CUIFile.CUIFileBaseName))
                {
                    //remove the old one
                    Parent.CUIFile.RemovePartialMenu(CUIFile.CUIFileName, null);
                    if (Parent != null)
                    {
                        Parent.Items.Remove(this);
                    }
                }

                // The tree is rebuilt, so the reopened node is found by its tag, the reopened
                // document's section, rather than reused.
                treeView.OnRepopulate();

                // select the reopened one
                CUITVItem itemToSelect = tv.FindTreeViewItemByTag(doc.CUIFile);
                if (itemToSelect != null)
                {
                    itemToSelect.BringIntoView(true, false, true);
                }
            }
        }

        #endregion
    }
}
