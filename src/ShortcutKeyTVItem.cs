using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.AutoCAD.CUIFramework;
using ZwDataTypes;
using ZwControls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Shortcut key TreeView item
    /// </summary>
    internal class ShortcutKeyTVItem : ToolbarItemTVItem
    {
        /// <summary>
        /// the MenuAccelerator object wrapped by this TVItem
        /// </summary>
        internal MenuAccelerator MenuAccelerator
        {
            // This returns null when the Tag is not a MenuAccelerator. UpdateLabel checks for
            // that.
            get { return Tag as MenuAccelerator; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="menuAccl"></param>
        /// <param name="custSection"></param>
        public ShortcutKeyTVItem(MenuAccelerator menuAccl, CustomizationSection custSection) :
           base(custSection, menuAccl, TreeViewItemType.ShortcutKey, TreeViewItemIconType.ShortcutKey, null, false)
        {
           // The header follows the bound macro, so it is set right away from the macro's name.
           UpdateLabel();         
        }

        /// <summary>
        /// Update the TVItem label to sync with the object
        /// </summary>
        internal override void UpdateLabel()
        {
            // When there is no accelerator or no macro ID, the header is left as it was.
            if (MenuAccelerator != null && MenuAccelerator.MacroID != null)
            {
                MenuMacro tMenuMac = CUIFile.getMenuMacro(MenuAccelerator.MacroID);

                if (tMenuMac != null && tMenuMac.macro != null)
                {
                    Header = Util.ReplaceNewLineWithSpace(tMenuMac.macro.Name);
                }
                else
                {
                    // An ID that points to no macro shows the localized "none" text instead of a
                    // blank header.
                    Header = LocalResources.GetString("IDS_NONE_PROPCMDNAME");
                }
            }
        }

        /// <summary>
        /// Handle commandList drop
        /// </summary>
        /// <param name="commandListItem">commandListItem item being dragged</param>
        /// <param name="mouseOverTVItem">the mouseOver item when drag released</param>
        /// <param name="overMode">if mouseOver the item or it's children</param>
        /// <param name="macroCloneAction">macro clone action for future paste</param>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem
            , CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Shortcut items hold no children, so command-list drops are handled by the parent
            // container.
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
            // The clicked shortcut is the anchor. A drop on the middle of the item inserts before
            // it, any other part after it.
            object insPoint = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle);
            return ShortcutKeysTVItem.cloneShortcutKey(CUIFile, sourceItem, insPoint, ref mAction, ref cAction);         
        }

        /// <summary>
        /// Handle re-ordering for mouse move
        /// </summary>
        /// <param name="draggedElements">inner element being dragged</param>
        /// <param name="mouseOverTVItem">the mouse over item</param>
        /// <param name="insertAfter">true if insert after mouse item</param>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// Add define for this container
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected override bool OnRemoveElement()
        {         
            // remove it from accellerators
            AcceleratorCollection tAccCol = Parent.Tag as AcceleratorCollection;
            if (tAccCol != null)
            {
                MenuAccelerator tMenuAcc = this.Tag as MenuAccelerator;
                // The entry is removed from the key list before the data, so the list never shows
                // an item whose accelerator is gone.
                MainWindow.Instance?.shortcutKeyListControl?.removeItem(CUIFile, tMenuAcc.ElementID) ;

                // An accelerator not found in the collection counts as not removed.
                if (tAccCol.Contains(tMenuAcc))
                {
                    tAccCol.Remove(tMenuAcc);
                    return true;
                }
            }
            return false;    
        }

        internal override void commandPaste(object sender, EventArgs e)
        {
            // The flag passed to the shared paste routine is fixed to true for every paste onto a
            // shortcut item.
            doPaste(sender, e, true);
        }

        protected override void setNewName(string name)
        {
            // A null or empty name is ignored and the old name is kept. Sibling labels are
            // refreshed anyway.
            if ((MenuAccelerator != null) && (!string.IsNullOrEmpty(name)))
            {
                MenuAccelerator.Name = name ;
            }

            Parent?.updateSubItemLabels();
        }

        /// <summary>
        /// Useful when drag and drop so that we do not have to create duplicates of interfaces
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo(typeof(ShortcutKeyTVItem),        AllowedDropLocation.Brother)
      };
    }
}
