using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Autodesk.AutoCAD.CUIFramework;
using ZwDataTypes;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Class that represent a List TreeViewItem
    /// </summary>
    public class ShortcutMenusTVItem : CUIContainerTVItem
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="popMenus">the pop menus collection</param>
        public ShortcutMenusTVItem(PopMenuCollection   popMenus, CustomizationSection custSection)
            : base(custSection, popMenus, TreeViewItemType.ShortcutMenus, TreeViewItemIconType.ShortcutMenus, "ID_INFO3655", true)
        {
            // Lazy loading makes initChildItems add only a placeholder until the children are
            // needed.
            LazyLoad = true;
        }

        /// <summary>
        /// The list of possible drop handlers
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo( typeof(ShortcutMenuTVItem),    AllowedDropLocation.Child )
      };

        #endregion

        #region Methods

        /// <summary>
        /// Initialize child items of this container
        /// </summary>
        internal override void initChildItems()
        {
            // With no collection there are no children to build, so the node stays empty.
            PopMenuCollection popMenus = Tag as PopMenuCollection;
            if (popMenus == null)
            {
                return;
            }
            else if (LazyLoad && popMenus.Count > 0)
            {
                // While loading is deferred, only a placeholder is added. The real items are built
                // on a later call.
                createPlaceholderItem();
            }
            else
            {
                foreach (PopMenu popMenu in popMenus)
                {
                    // Only pop menus that have a shortcut alias are right-click menus. Other pop
                    // menus are left out of this list.
                    if (popMenu.ShortcutAlias != null)
                    {
                        ShortcutMenuTVItem newItem = new ShortcutMenuTVItem(popMenu, CUIFile);
                        Items.Add(newItem);
                        // The item is added to the tree before its own children are built.
                        newItem.initChildItems();
                    }
                }
            }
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
            ShortcutMenuTVItem sourceMenuNode = (sourceItem as ShortcutMenuTVItem);
            CustomizationSection tUICusSec = sourceItem.CUIFile;

            CustomizationElement newElement = null;
            if (sourceMenuNode != null)
            {
                // The copy is always placed at the collection's default position, wherever it was
                // dropped.
                newElement = CUIFile.MenuGroup.PopMenus.Clone(sourceMenuNode.PopMenu, null, ref cAction);
                // The new menu is also added to the workspaces, so it appears there as well as in
                // this list.
                addToWorkspaces(newElement);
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
            PopMenuCollection tPops = Tag as PopMenuCollection;
            return reOrderingItems(tPops, draggedElements, mouseOverTVItem, insertAfter);
        }

        #endregion

        /// <summary>
        /// Add defines for this container
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm) ;

            addEditContextMenuItem(cm, "ID_MENU0022", new RoutedEventHandler(commandNewMenu));
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), this.IsPasteAllowed() && this.IsEditEnable);
        }
    }
}
