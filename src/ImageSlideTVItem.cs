/*
 * Shows one image menu item as a leaf tree node. Its header is the item's Name, or a localized
 * "none" string when the name is null. Command-list drops, clones and reordering are all handled
 * by the parent image menu through the parentHandle helpers. Removing the node deletes the item
 * from the parent menu's item collection.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System;
  using System.Collections;
  using System.Windows;
  using System.Windows.Controls;

  class ImageSlideTVItem : CUIItemTVItem
  {
    public ImageMenuItem ImageMenuItem
    {
      get { return Tag as ImageMenuItem; }
    }

    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
      new DropPermissionInfo(typeof(ImageSlideTVItem), AllowedDropLocation.Brother)
    };

    public ImageSlideTVItem(ImageMenuItem imgMenuItem, CustomizationSection custSection)
      : base(custSection,
   imgMenuItem,
   TreeViewItemType.ImageSlide,
   TreeViewItemIconType.Command,
   null,
   false)
    {
      UpdateLabel();
    }

    internal override void UpdateLabel()
    {
      // A null Name shows the localized "none" text instead of an empty header.
      if (ImageMenuItem.Name != null)
      {
        Header = Util.ReplaceNewLineWithSpace(ImageMenuItem?.Name);
      }
      else
      {
        Header = LocalResources.GetString("IDS_NONE_PROPCMDNAME");
      }
    }

    internal override CUITVItem OnCommandListDrop(
      CommandListItem commandListItem,
      CUITVItem mouseOverTVItem,
      MultiSelectTreeView.TVItemOverMode overMode,
      MacroCloneAction macroCloneAction)
    {
      // A command dropped on a slide is handled by parentHandleCommandListDrop, which lets the
      // image menu decide where it goes.
      return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
    }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
   MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
    }

    internal override ItemCollection OnReorderingItems(
      ArrayList draggedElements,
      CUITVItem mouseOverTVItem,
      bool insertAfter)
    {
      return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      // The rename handler passed here is null, so only the remove handler is wired.
      addContextMenuRenameRemove(cm, null, new RoutedEventHandler(commandRemove), false, true);
      addContextMenuDuplicateCopyPaste(cm, true, true, true);
    }

    protected override bool OnRemoveElement()
    {
      // Removal works only when the parent's Tag is an image menu that contains this item;
      // otherwise it returns false and nothing changes.
      ImageMenu imageMenu = Parent?.Tag as ImageMenu;
      if (imageMenu != null &&
        ImageMenuItem != null &&
        imageMenu.ImageMenuItems.Contains(ImageMenuItem))
      {
        imageMenu.ImageMenuItems.Remove(ImageMenuItem);
        return true;
      }

      return false;
    }
  }
}
