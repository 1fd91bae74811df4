/*
 * Shows one image menu as a tree node titled by its DialogTitle, with one ImageSlideTVItem child
 * per menu item. A command dragged from the command list either replaces the slide under the mouse
 * (Middle mode) or becomes a new item at a computed position. The model item and the tree node are
 * placed at the same index. Clones of whole image menus go into the section's image menu
 * collection, and clones of slides go into this menu. Reordering goes to the parent when the
 * target is another image menu, and otherwise reorders this menu's slides.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System.Collections;
  using System.Windows;
  using System.Windows.Controls;

  class ImageMenuTVItem : CUIContainerTVItem
  {
    public ImageMenu ImageMenu
    {
      get { return Tag as ImageMenu; }
    }

    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
      new DropPermissionInfo(typeof(ImageSlideTVItem), AllowedDropLocation.Child),
      new DropPermissionInfo(typeof(ImageMenuTVItem), AllowedDropLocation.Brother)
    };

    public ImageMenuTVItem(ImageMenu imgMenu, CustomizationSection custSection)
      : base(custSection,
   imgMenu,
   TreeViewItemType.ImageMenu,
   TreeViewItemIconType.ImageMenus,
   null,
   false)
    {
      UpdateLabel();
    }

    internal override void UpdateLabel()
    {
      // The header always comes from DialogTitle, which is also what a rename writes.
      Header = Util.ReplaceNewLineWithSpace(ImageMenu?.DialogTitle);
    }

    internal override void initChildItems()
    {
      ImageMenu imageMenu = Tag as ImageMenu;

      // Creates one slide node per item, in collection order, and nothing deeper.
      foreach (ImageMenuItem menuItem in imageMenu.ImageMenuItems)
      {
        ImageSlideTVItem item = new ImageSlideTVItem(menuItem, CUIFile);
        Items.Add(item);
      }
    }

    internal override CUITVItem OnCommandListDrop(
      CommandListItem commandListItem,
      CUITVItem mouseOverTVItem,
      MultiSelectTreeView.TVItemOverMode overMode,
      MacroCloneAction macroCloneAction)
    {
      // not allow drag from the toolbar control(in Toolbar tab) to the action pane
      if (commandListItem.Source == CommandList.ToolBarControl)
      {
        return null;
      }

      // The dragged macro is cloned into this section first; a null clone aborts the drop.
      MenuMacro newMenuMacro = CUITVItem.cloneMenuMacro(CUIFile, commandListItem.MenuMacro);
      if (newMenuMacro == null)
      {
        return null;
      }

      /// if it is drop on the menu item, replace this menu item with the new menu item for the command
      if (overMode == MultiSelectTreeView.TVItemOverMode.Middle &&
        mouseOverTVItem != null && mouseOverTVItem is ImageSlideTVItem)
      {
        // The slide under the mouse is rewritten in place. It takes the new macro's ID and name,
        // and its SlideLibrary and SlideName are cleared so it no longer refers to the old slide
        // image. Its header is then refreshed, and the same node is returned. If its Tag is not an
        // ImageMenuItem, null is returned.
        ImageMenuItem replaceMenuItem = mouseOverTVItem.Tag as ImageMenuItem;
        if (replaceMenuItem != null)
        {
          replaceMenuItem.MacroID = newMenuMacro.ElementID;
          replaceMenuItem.Name = newMenuMacro.macro.Name;
          replaceMenuItem.SlideLibrary = null;
          replaceMenuItem.SlideName = null;
          mouseOverTVItem.UpdateLabel();

          return mouseOverTVItem;
        }

        return null;
      }

      // Only Head inserts before the target; every other mode inserts after it, including Middle
      // over a node that is not a slide.
      bool insertAfter = overMode != MultiSelectTreeView.TVItemOverMode.Head;
      // When nothing is under the mouse the index stays at -1, that value is passed to the model,
      // and the new tree item is appended.
      int insertIndex = -1;
      if (mouseOverTVItem != null)
      {
        // The index is the position, within this node's Items, of the node returned by
        // getInsertionItem.
        CUITVItem tmpItem = CUITVItem.getInsertionItem(mouseOverTVItem, insertAfter);
        insertIndex = CUITVItem.getInsertionIndex(Items, tmpItem);
      }

      // The model item receives the same index as the tree node, so the menu items and the slide
      // nodes stay in the same order.
      ImageMenuItem newMenuItem = new ImageMenuItem(ImageMenu, newMenuMacro, insertIndex);
      CUITVItem newCUITVItem = new ImageSlideTVItem(newMenuItem, CUIFile);
      // A negative index means append, matching what the model was given.
      if (insertIndex < 0)
        Items.Add(newCUITVItem);
      else
        Items.Insert(insertIndex, newCUITVItem);
      return newCUITVItem;
    }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
   MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      ImageMenuTVItem imageMenuTVItem = sourceItem as ImageMenuTVItem;
      ImageSlideTVItem imageMenuItemTVItem = sourceItem as ImageSlideTVItem;
      CustomizationSection srcCUIFile = sourceItem.CUIFile;
      CustomizationElement newElement = null;

      if (imageMenuTVItem != null)
      {
        // A dropped image menu is cloned into this section's ImageMenus, next to the menu found
        // from the mouse position; cAction is passed by reference so Clone can update it.
        ImageMenu refMenu = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Head ? true : false) as ImageMenu;
        ImageMenu imageMenu = imageMenuTVItem.Tag as ImageMenu;
        newElement = CUIFile.MenuGroup.ImageMenus.Clone(imageMenu, refMenu, ref cAction);
      }
      else if (imageMenuItemTVItem != null)
      {
        // A dropped slide is cloned into this menu's items, next to the item found from the mouse
        // position.
        ImageMenuItem referenceMenu = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Head) as ImageMenuItem;
        ImageMenuItem imageMenuItem = imageMenuItemTVItem.Tag as ImageMenuItem;

        ImageMenu imageMenu = Tag as ImageMenu;
        newElement = imageMenu.ImageMenuItems.Clone(imageMenuItem, referenceMenu);
      }

      // Any other source yields null.
      return newElement;
    }

    internal override ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
    {
      // When the target is another image menu, the move is among sibling menus and is handled by
      // the parent; otherwise slides are reordered inside this menu.
      if (mouseOverTVItem.GetType() == GetType())
      {
        return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
      }

      ImageMenu imageMenu = Tag as ImageMenu;
      return reOrderingItems(imageMenu.ImageMenuItems, draggedElements, mouseOverTVItem, insertAfter);
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
      addContextMenuDuplicateCopyPaste(cm, true, true, true);
    }

    protected override void setNewName(string name)
    {
      ImageMenu imgMenu = Tag as ImageMenu;
      // Renaming sets DialogTitle, which is the header text.
      if (imgMenu != null)
        imgMenu.DialogTitle = name;
    }

    protected override bool OnRemoveElement()
    {
      if (ImageMenu != null)
      {
        // Removal goes through the menu's owning MenuGroup; it returns false if the menu or its
        // group is null.
        MenuGroup menuGroup = ImageMenu.Parent;

        if (menuGroup != null)
        {
          menuGroup.ImageMenus.Remove(ImageMenu);
          return true;
        }
      }
      return false;
    }
  }
}
