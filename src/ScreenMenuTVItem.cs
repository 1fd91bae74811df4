using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.AutoCAD.CUIFramework;
using ZwDataTypes;
using ZwControls;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// TreeView item for menu element
    /// </summary>
    internal class ScreenMenuTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// the ScreenMenu contained by this container
        /// </summary>
        public ScreenMenu ScreenMenu
        {
            // This returns null when the Tag is not a ScreenMenu. Several members below use it
            // without checking.
            get { return Tag as ScreenMenu; }
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="screenMenu">the screen menu object</param>
        /// <param name="custSection">customization section</param>
        public ScreenMenuTVItem(ScreenMenu screenMenu, CustomizationSection custSection) :
           base(custSection, screenMenu, TreeViewItemType.ScreenMenu, TreeViewItemIconType.ScreenMenus
           , null, false)
        {
            // UpdateLabel also rebuilds the child lines, so the constructor leaves the item fully
            // populated.
            UpdateLabel();
            // The menu starts collapsed. A command-list drop that fills a blank line expands it.
            IsExpanded = false;
        }

        internal override void UpdateLabel()
        {
            // The header is kept to one line. A null name gives a null header rather than
            // throwing.
            Header = Util.ReplaceNewLineWithSpace(ScreenMenu?.Name);
            // Renaming rebuilds the children as well, so the line labels are refreshed along with
            // the header.
            reInitChildItems();
        }

        /// <summary>
        /// initialize the child items for this container
        /// </summary>
        internal override void initChildItems()
        {
            // Line numbers start at 1 and follow the order of the collection.
            int nRow = 1;
            foreach (ScreenMenuItem scrnItem in ScreenMenu.ScreenMenuItems)
            {
                ScreenMenuLineTVItem newItem = new ScreenMenuLineTVItem(nRow++,scrnItem, CUIFile);
                Items.Add(newItem);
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
            // Toolbar controls are not macros and cannot fill a menu line, so they are refused.
            if (commandListItem.Source == CommandList.ToolBarControl)
            {
                return null;
            }

            // A copy of the macro is made in this file, so the dropped command's own definition
            // stays untouched.
            MenuMacro cloneMacro = CUITVItem.cloneMenuMacro(CUIFile, commandListItem.MenuMacro);
            if (cloneMacro == null)
            {
                return null;
            }

            // append to end of list
            return updateOrAssignMacro(cloneMacro, mouseOverTVItem, overMode);
        }

        /// <summary>
        /// A drop on the middle of a line replaces that line's macro. Any other drop fills the
        /// first blank line. When there is neither, null is returned and nothing changes.
        /// </summary>
        private CUITVItem updateOrAssignMacro(MenuMacro menuMac, CUITVItem insertionItem, MultiSelectTreeView.TVItemOverMode overMode)
        {
            // asign to mouse over element if mouse over menu line
            if (overMode == MultiSelectTreeView.TVItemOverMode.Middle && insertionItem != null && insertionItem is ScreenMenuLineTVItem)
            {
                ScreenMenuItem msm = insertionItem.Tag as ScreenMenuItem;
                if (msm != null)
                {
                    msm.MacroID = menuMac.ElementID ;
                    // The line takes the macro's name as its displayed text.
                    msm.Name = menuMac.macro.Name;

                    insertionItem.UpdateLabel();
                    return insertionItem;
                }
            }
            else
            {
                // find first blank container
                ScreenMenuItem firstEmptyItem = null;
                // The menu is expanded so the filled line can be seen.
                IsExpanded = true;

                foreach (CUITVItem childTVItem in Items)
                {
                    ScreenMenuItem tItem = childTVItem.Tag as ScreenMenuItem;

                    // Only blank lines can take a macro. Lines that already hold one are never
                    // overwritten here.
                    if ((tItem != null) && tItem.BlankLine)
                    {
                        firstEmptyItem = tItem;
                        break;
                    }
                }

                if (firstEmptyItem != null)
                {
                    firstEmptyItem.MacroID = menuMac.ElementID ;
                    firstEmptyItem.Name = menuMac.macro.Name;
                    // The tree item is found by its Tag, so it is the item that shows the line
                    // just filled.
                    CUITVItem TNewLineItem = TreeView.FindTreeViewItemByTag(firstEmptyItem, Items);
                    TNewLineItem.UpdateLabel();
                    return TNewLineItem;
                }
            }

            // return null if no blank item found
            return null;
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
            ScreenMenuTVItem sourceMenuItem = (sourceItem as ScreenMenuTVItem);
            ScreenMenuLineTVItem sourceMenuLineItem = (sourceItem as ScreenMenuLineTVItem);
            // The source is read without a null check. A null sourceItem throws here.
            CustomizationSection tUICusSec = sourceItem.CUIFile;

            CustomizationElement newElement = null;
            if (sourceMenuItem != null)
            {
                // The insertion anchor is the menu found from the mouse position. A drop on the
                // middle of the item inserts before it, any other part after it.
                ScreenMenu MINs = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as ScreenMenu;
                ScreenMenu sourceMIs = sourceMenuItem.Tag as ScreenMenu;

                newElement = CUIFile.MenuGroup.ScreenMenus.Clone(sourceMIs, MINs, ref cAction);
            }
            else if (sourceMenuLineItem != null)
            {
                ScreenMenuItem MINs = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as ScreenMenuItem;
                ScreenMenuItem sourceMIs = sourceMenuLineItem.Tag as ScreenMenuItem;

                ScreenMenu parentScrnMenu = this.Tag as ScreenMenu;
                // Lines are always cloned into this menu, whichever menu they came from.
                newElement = parentScrnMenu.ScreenMenuItems.Clone(sourceMIs, MINs);
            }

            return newElement;
        }

        /// <summary>
        /// Handle re-ordering for mouse move
        /// </summary>
        /// <param name="draggedElements">inner element being dragged</param>
        /// <param name="mouseOverTVItem">the mouse over item</param>
        /// <param name="insertAfter">true if insert after mouse item</param>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // A drop on a sibling menu moves whole menus, which the parent collection handles.
            // Otherwise lines are moved within this menu.
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }

            // The data is reordered first. The tree is then rebuilt from it, which renumbers the
            // lines.
            reOrderingItems(ScreenMenu.ScreenMenuItems, draggedElements, mouseOverTVItem, insertAfter) ;
            reInitChildItems();

            return Items;
        }

        /// <summary>
        /// Add defines for this container
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        /// <summary>
        /// Set a new name for this item 
        /// </summary>
        /// <param name="name">name name value</param>
        protected override void setNewName(string name)
        {
            ScreenMenu.Name = name;
        }

        protected override bool OnRemoveElement()
        {
            // A menu with no parent group cannot be removed, so the request is refused.
            MenuGroup tParentGroup = ScreenMenu.Parent;
            if (tParentGroup != null)
            {
                tParentGroup.ScreenMenus.Remove(ScreenMenu);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Useful when drag and drop so that we do not have to create duplicates of interfaces
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos 
        { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(ScreenMenuTVItem),        AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(ScreenMenuLineTVItem),    AllowedDropLocation.Child)
        };
    }
}
