using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Text;
using Autodesk.AutoCAD.CUIFramework;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Tree node for one line of a screen menu. Its Tag is a ScreenMenuItem, and the line number it
    /// shows is fixed when the item is built.
    /// </summary>
    internal class ScreenMenuLineTVItem : CUIItemTVItem
    {
        /// <summary>
        /// This is the one-based line number given by the parent. It is not updated on reorder. The
        /// parent rebuilds its children to renumber them.
        /// </summary>
        private int mRowId;

        /// <summary>
        /// Constructor
        /// </summary>
        public ScreenMenuLineTVItem(int idx,ScreenMenuItem scrnItem, CustomizationSection custSection)
            : base(custSection, scrnItem, TreeViewItemType.ScreenMenuLine, TreeViewItemIconType.Command, null, false)
        {
            // The row number has to be stored before UpdateLabel runs, because the label shows it.
            mRowId = idx;
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            // The Tag is cast without a check, so it must be a ScreenMenuItem. Otherwise the
            // property reads below throw.
            ScreenMenuItem tMenuItem = Tag as ScreenMenuItem;

            // This gives a label such as "Line 3: ZOOM", using the localized word for "Line".
            String strFormat = LocalResources.GetString("IDS_Line") + " {0}: {1}";

            MenuMacro tMenuMac = null;
            // A blank line has no macro to look up.
            if (!tMenuItem.BlankLine)
            {
                tMenuMac = CUIFile.getMenuMacro(tMenuItem.MacroID);
            }

            if (tMenuItem.Name != null)
            {                     
                Header = String.Format(strFormat, mRowId, tMenuItem.Name);

            }
            else
            {                       
                // A line without a name still shows its number, with an empty text after the
                // colon.
                Header = String.Format(strFormat, mRowId, "");
            }
        }

        /// <summary>
        /// Handle commandList drop
        /// </summary>
        /// <param name="commandListItem">commandListItem item being dragged</param>
        /// <param name="mouseOverTVItem">the mouseOver item when drag released</param>
        /// <param name="overMode">if mouseOver the item or it's children</param>
        /// <param name="macroCloneAction">macro clone action for future paste</param>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Line items hold no children. Drops onto a line are passed to the parent menu, which
            // decides between assigning and appending.
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }


        /// <summary>
        /// Handle the clone-on-drop operation for children object
        /// </summary>
        /// <param name="sourceItem">object of the source item</param>
        /// <param name="mouseOverTVItem"></param>
        /// <param name="overMode"></param>
        /// <param name="mAction"></param>
        /// <param name="cAction"></param>
        /// <returns></returns>
        internal override object OnCloneItem(
            CUITVItem sourceItem,
            CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode,
            ref MacroCloneAction mAction,
            ref ContainerCloneAction cAction
        )
        {
            // Clones dropped on a line are inserted by the parent menu, relative to this line.
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        /// <summary>
        /// Reorder view when items when performing a drag and drop operation
        /// </summary>
        /// <param name="draggedElements">list of dragged items</param>
        /// <param name="mouseOverTVItem">item mouse release on</param>
        /// <param name="insertAfter">should insert after or before mouse item</param>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Reordering happens in the parent's list of lines, so the parent handles it.
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// Add defines for this item
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        /// <summary>
        /// This handler is not attached to any menu entry, because addContextMenuItems adds
        /// nothing.
        /// </summary>
        private void commandClearAssignment(object sender, EventArgs e)
        {
        }

        protected override bool OnRemoveElement()
        {
            // Returning false means the remove request is refused. Lines are never taken out of
            // the screen menu from here.
            return false;
        }

        /// <summary>
        /// Useful when drag and drop so that we do not have to create duplicates of interfaces
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo(typeof(ScreenMenuLineTVItem),        AllowedDropLocation.Brother)
      };
    }
}
