/*
 * Shows the command of a double-click action as a leaf tree node. Its header is the name of the
 * macro the command refers to in this node's section, or a localized "none" string when the macro
 * is missing. Drops, clones and reordering are all left to the parent through the parentHandle
 * helpers. Removing the node clears the command from the parent action instead of deleting
 * anything from a collection.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System.Collections;
  using System.Windows;
  using System.Windows.Controls;

  class DoubleClickCmdTVItem : CUIItemTVItem
  {
    /// <summary>
    /// Hides the base Tag with a typed view: reading gives null when the base Tag is not a
    /// DoubleClickCmd, and writing stores the value in the base Tag.
    /// </summary>
    new public DoubleClickCmd Tag
    {
      get { return base.Tag as DoubleClickCmd; }
      set { base.Tag = value; }
    }

    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
      new DropPermissionInfo(typeof(DoubleClickCmdTVItem), AllowedDropLocation.Brother)
    };

    public DoubleClickCmdTVItem(DoubleClickCmd doubleclickCmd, CustomizationSection custSection)
      : base(custSection,
   doubleclickCmd,
   TreeViewItemType.DoubleClickCmd,
   TreeViewItemIconType.Command,
   null,
   false)
    {
      UpdateLabel();
    }

    internal override void UpdateLabel()
    {
      DoubleClickCmd doubleClickCmd = Tag;
      // A null command or MacroID leaves the header unchanged.
      if (doubleClickCmd != null && doubleClickCmd.MacroID != null)
      {
        // The macro is looked up by ID in this node's own section; if it is missing or has no
        // macro, the localized "none" text is shown.
        MenuMacro menuMacro = CUIFile.getMenuMacro(doubleClickCmd.MacroID);
        if (menuMacro != null && menuMacro.macro != null)
        {
          Header = Util.ReplaceNewLineWithSpace(menuMacro.macro.Name);
        }
        else
        {
          Header = LocalResources.GetString("IDS_NONE_PROPCMDNAME");
        }
      }
    }

    internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
    {
      // Dragging more than one command is refused, since the owning action holds only one.
      if (commandList != null &&
        commandList.Count > 1)
      {
        effect = DragDropEffects.None;
        return;
      }

      base.OnCommandListDragOver(commandList, ref effect);
    }

    internal override CUITVItem OnCommandListDrop(
     CommandListItem commandListItem,
     CUITVItem mouseOverTVItem,
     MultiSelectTreeView.TVItemOverMode overMode,
     MacroCloneAction macroCloneAction)
    {
      // A command dropped on this node is handled by parentHandleCommandListDrop.
      return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
    }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
  MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
    }

    internal override ItemCollection OnReorderingItems(
      System.Collections.ArrayList draggedElements,
      CUITVItem mouseOverTVItem,
      bool insertAfter)
    {
      return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      addEditContextMenuItem(cm, "ID_MENU0024", new RoutedEventHandler(commandNewDoubleClickAction));
      // Offers remove but no rename; remove is enabled only when the node is editable.
      addContextMenuItem(cm, "ID_CUI3404", new RoutedEventHandler(commandRemove), IsEditEnable);
      addContextMenuDuplicateCopyPaste(cm, true, true, true);
    }

    protected override bool OnRemoveElement()
    {
      // Removal sets the parent action's command to null. It returns false when the parent's Tag
      // is not an action or the action has no command.
      DoubleClickAction doubleClickAction = Parent.Tag as DoubleClickAction;

      if (doubleClickAction != null && doubleClickAction.DoubleClickCmd != null)
      {
        doubleClickAction.DoubleClickCmd = null;
        return true;
      }

      return false;
    }
  }
}
