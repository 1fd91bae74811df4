/*
 * Shows the image menu collection as a tree node with one ImageMenuTVItem per menu, each built
 * eagerly with its slides. Dropped image menus are cloned into the section's image menu
 * collection. A slide dropped on an image menu node is forwarded to that node, which clones it
 * into its own items. The context menu can append a new, empty image menu.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System;
  using System.Collections;
  using System.Windows;
  using System.Windows.Controls;

  class ImageMenusTVItem : CUIContainerTVItem
  {
    internal ImageMenuCollection ImageMenus
    {
      get { return Tag as ImageMenuCollection; }
    }

    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
      new DropPermissionInfo(typeof(ImageMenuTVItem), AllowedDropLocation.Child)
    };

    public ImageMenusTVItem(ImageMenuCollection imageMenus, CustomizationSection custSection)
      : base(custSection,
   imageMenus,
   TreeViewItemType.ImageMenus,
   TreeViewItemIconType.ImageMenus,
   "TV_ImageTileMenus",
   true)
    {
    }

    internal override void initChildItems()
    {
      // A null collection leaves the node without children.
      if (ImageMenus == null)
      {
        return;
      }

      foreach (ImageMenu imgMenu in ImageMenus)
      {
        ImageMenuTVItem retTVItem = new ImageMenuTVItem(imgMenu, CUIFile);
        Items.Add(retTVItem);
        retTVItem.initChildItems();
      }
    }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
   MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      // adding this new image menu to the image menus root
      if (sourceItem is ImageMenuTVItem)
      {
        ImageMenu imageMenu = sourceItem.Tag as ImageMenu;
        ImageMenu referenceMenu = null;

        // A placement reference is used only when the mouse is over an image menu node; Head means
        // before it and any other mode means after it.
        if (mouseOverTVItem is ImageMenuTVItem)
        {
          referenceMenu = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Head ? true : false) as ImageMenu;
        }
        return CUIFile.MenuGroup.ImageMenus.Clone(imageMenu, referenceMenu, ref cAction);
      }
      // the source is a menu item
      else if (sourceItem is ImageSlideTVItem &&
      mouseOverTVItem is ImageMenuTVItem)
      {
        // A slide dropped on an image menu node is passed to that node, which clones it into its
        // own items. All other combinations return null.
        return mouseOverTVItem.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
      }

      return null;
    }

    internal override ItemCollection OnReorderingItems(
      ArrayList draggedElements,
      CUITVItem mouseOverTVItem,
      bool insertAfter)
    {
      // Reorders the collection and the tree nodes together.
      return reOrderingItems(ImageMenus, draggedElements, mouseOverTVItem, insertAfter);
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      addEditContextMenuItem(cm, "CM_NewImageTileMenu", new RoutedEventHandler(commandNewImageMenu));
      addContextMenuDuplicateCopyPaste(cm, true, true, true);
    }

    void commandNewImageMenu(object sender, EventArgs e)
    {
      // Without a section or menu group, no menu is created.
      if (( CUIFile?.MenuGroup) == null)
      {
        return;
      }

      // The new menu is created against this section's menu group. Its node is appended at the end
      // and expanded before afterNew is called on it.
      ImageMenu imgMenu = new ImageMenu(CUIFile.MenuGroup);
      CUITVItem imgMenuTVItem = new ImageMenuTVItem(imgMenu, CUIFile);
      Items.Add(imgMenuTVItem);

      imgMenuTVItem.IsExpanded = true;
      imgMenuTVItem.afterNew(true, true);
    }
  }
}
