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
    internal class ScreenMenusTVItem : CUIContainerTVItem
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="screenRoot">the screen menus collection</param>
        public ScreenMenusTVItem(ScreenMenuCollection screenRoot, CustomizationSection custSection) : 
            base (custSection, screenRoot, TreeViewItemType.ScreenMenus, TreeViewItemIconType.ScreenMenus
            , "TV_ScreenMenus", true)
        {
        }

        #endregion /* constructors */

        #region Methods

        /// <summary>
        /// Initialize child items of this container
        /// </summary>
        internal override void initChildItems()
        {
           // With no collection there are no children to build, so the node stays empty.
           ScreenMenuCollection screenMenus = Tag as ScreenMenuCollection;
           if (screenMenus == null)
           {
              return;
           }
           else
           {
              foreach (ScreenMenu screenMenu in screenMenus)
              {
                 ScreenMenuTVItem newItem = new ScreenMenuTVItem(screenMenu, CUIFile);
                 Items.Add(newItem);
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
            // A whole menu is cloned into this collection. It is placed by the menu under the
            // mouse, or at the collection's default position when the drop is not over a menu.
            if (sourceItem is ScreenMenuTVItem)
            {
                ScreenMenuCollection screenMenus = Tag as ScreenMenuCollection;
                ScreenMenu srcMenu = sourceItem.Tag as ScreenMenu;
                ScreenMenu instMenu = null;
                if (mouseOverTVItem is ScreenMenuTVItem)
                {
                    instMenu = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) as ScreenMenu;
                }
                return screenMenus.Clone(srcMenu, instMenu, ref cAction);
            }
            else if (sourceItem is ScreenMenuLineTVItem)
            {
                // A line dropped on the root has no menu to join. Only a drop over a specific menu
                // goes ahead, and that menu does the work.
                if (mouseOverTVItem is ScreenMenuTVItem)
                {
                    return mouseOverTVItem.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// The list of possible drop handlers
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo( typeof(ScreenMenuTVItem),    AllowedDropLocation.Child )
      } ;


      /// <summary>
      /// Add defines for this container
      /// </summary>
      /// <param name="cm">cm context menu</param>
      protected override void addContextMenuItems(ContextMenu cm)
      {
      }
   }
}
