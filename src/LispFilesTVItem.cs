/*
 * The "LISP Files" node: one child per LISP file the menu group loads, in load order.
 */
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class LispFilesTVItem : CUIContainerTVItem
    {
        public LspFileCollection LspFiles
        {
            get { return Tag as LspFileCollection; }
        }

        public LispFilesTVItem(LspFileCollection lspFiles, CustomizationSection custSection)
            : base(custSection, lspFiles, TreeViewItemType.LispFiles, TreeViewItemIconType.LispFiles, "ID_INFO3733", true)
        {
        }

        /// <summary>
        /// The collection holds the file names.
        /// </summary>
        internal override void initChildItems()
        {
            if (LspFiles == null)
                return;

            foreach (object fileName in LspFiles)
            {
                if (fileName is string)
                    Items.Add(new LispFileTVItem((string)fileName, CUIFile));
            }
        }
    }
}
