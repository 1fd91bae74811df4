/*
 * One LISP file the menu group loads; its tag and label are the file name. It can be removed, which
 * takes the name out of the group's LISP file list.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class LispFileTVItem : CUIItemTVItem
    {
        public LispFileTVItem(string fileName, CustomizationSection custSection)
            : base(custSection, fileName, TreeViewItemType.LispFile, TreeViewItemIconType.LispFile, fileName, false)
        {
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), true, false);
        }

        /// <summary>
        /// doRemove flags the group's LISP files modified afterwards.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            LspFileCollection lspFiles = Parent?.Tag as LspFileCollection;
            if (lspFiles == null)
                return false;
            // The names are compared as strings, so success is read from the count.
            int count = lspFiles.Count;
            lspFiles.Remove(Tag);
            return lspFiles.Count < count;
        }
    }
}
