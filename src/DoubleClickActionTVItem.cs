/*
 * Shows one double-click action as a tree node whose Tag is the action. The node's header is the
 * action name, and its single optional child is the action's command. Dropping one command from
 * the command list replaces that command. Cloning and reordering are left to the parent through
 * the parentHandle helpers. Removing the node takes the action out of the parent's collection and
 * asks the parent to recompute icons. The parent's icon pass writes the IconType property to mark
 * the action as valid or overridden.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  class DoubleClickActionTVItem : CUIContainerTVItem
  {
    internal DoubleClickAction DoubleClickAction
    {
      get
      { 
        // Returns null when Tag is null or holds another type, so every caller below checks before
        // use.
        return Tag as DoubleClickAction; 
      }
    }

    public TreeViewItemIconType IconType
    {
      get { return (TreeViewItemIconType)GetValue(IconTypeProperty); }
      set { SetValue(IconTypeProperty, value); }
    }
    /// <summary>
    /// AffectsRender makes a change redraw the node.
    /// DoubleClickActionsTVItem.updateDoubleClickActionTVItemIcon switches this value between
    /// DoubleClickAction and DoubleClickActionInvalid.
    /// </summary>
    public static DependencyProperty IconTypeProperty =
        DependencyProperty.Register("IconType", typeof(TreeViewItemIconType), typeof(DoubleClickActionTVItem),
           new FrameworkPropertyMetadata(TreeViewItemIconType.DoubleClickAction,
                 FrameworkPropertyMetadataOptions.AffectsRender, null));

    /// <summary>
    /// Another action may be dropped beside this node, and a command may be dropped inside it.
    /// </summary>
    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
      new DropPermissionInfo(typeof(DoubleClickActionTVItem), AllowedDropLocation.Brother),
      new DropPermissionInfo(typeof(DoubleClickCmdTVItem), AllowedDropLocation.Child)
    };

    public DoubleClickActionTVItem(DoubleClickAction doubleclickAction, CustomizationSection custSection)
      : base(custSection,
   doubleclickAction,
   TreeViewItemType.DoubleClickAction,
   TreeViewItemIconType.DoubleClickAction,
   "TV_DoubleClickAction",
   true)
    {
      // Replaces the header with the action's name; if the Tag is not a DoubleClickAction, the
      // header is left as it is.
      UpdateLabel();
    }

    internal override void UpdateLabel()
    {
      DoubleClickAction doubleclickAction = DoubleClickAction;
      
      // Make sure the DoubleClick action label get updated that is currently in the tree
      if (doubleclickAction != null)
      {
        Header = Util.ReplaceNewLineWithSpace(doubleclickAction.Name);
      }
    }

    internal override void initChildItems()
    {
      // An action holds at most one command, so this adds no child or exactly one.
      if (DoubleClickAction != null && DoubleClickAction.DoubleClickCmd != null)
      {
        DoubleClickCmdTVItem dblCmdTVItem = new DoubleClickCmdTVItem(DoubleClickAction.DoubleClickCmd, CUIFile);
        Items.Add(dblCmdTVItem);
      }
    }

    internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
    {
      // An action can hold only one command, so dragging two or more commands shows the no-drop
      // cursor and never reaches OnCommandListDrop.
      if (commandList != null && commandList.Count > 1)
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
      // not allow drag from the toolbar control(in Toolbar tab) to the action pane
      if (commandListItem.Source == CommandList.ToolBarControl)
      {
        return null;
      }

      // The dragged macro is first cloned into this node's section; a null clone aborts before the
      // model is touched.
      MenuMacro newMenuMacro = CUITVItem.cloneMenuMacro(CUIFile, commandListItem.MenuMacro);
      if (newMenuMacro == null)
        return null;

      if (DoubleClickAction == null)
        return null;

      DoubleClickCmd doubleClickCmd = DoubleClickAction.DoubleClickCmd;

      // If the current command already points at the same macro element ID, the drop changes
      // nothing and returns null.
      if (doubleClickCmd != null &&
        doubleClickCmd.MenuMacroReference.ElementID.Equals(newMenuMacro.ElementID))
      {
        return null;
      }

      // The new command replaces the old one in the model. Items is then cleared so the old
      // command node goes away, and the new node is placed at index 0 and returned to the caller.
      DoubleClickCmd newCmd = new DoubleClickCmd(DoubleClickAction, newMenuMacro);
      DoubleClickAction.DoubleClickCmd = newCmd;
      Items.Clear();
      CUITVItem doubleClickCmdTVItemNew = new DoubleClickCmdTVItem(newCmd, CUIFile);
      Items.Insert(0, doubleClickCmdTVItemNew);

      return doubleClickCmdTVItemNew;
   }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
   MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      // Copies dropped on an action are placed by parentHandleCloning rather than here.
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
      // Offers new-action, rename and remove (the two flags are passed as false and true), plus
      // duplicate, copy and paste.
      addEditContextMenuItem(cm, "ID_MENU0024", new RoutedEventHandler(commandNewDoubleClickAction));
      addContextMenuRenameRemove(cm, new RoutedEventHandler(commandRename), new RoutedEventHandler(commandRemove), false, true);
      addContextMenuDuplicateCopyPaste(cm, true, true, true);
    }

    /// <summary>
    /// Renaming writes only the action's Name; a missing action ignores the rename.
    /// </summary>
    protected override void setNewName(string name)
    {
      DoubleClickAction da = DoubleClickAction;
      if (da != null)
        da.Name = name;
    }

    internal override void commandPaste(object sender, EventArgs e)
    {
      doPaste(sender, e, true);
    }

    protected override bool OnRemoveElement()
    {
      // Removal works only while the parent's Tag is the DoubleClickCollection that holds this
      // action. Otherwise it returns false and nothing is removed.
      DoubleClickCollection col = Parent.Tag as DoubleClickCollection;

      if (col != null && col.Contains(Tag as DoubleClickAction))
      {
        col.Remove(Tag as DoubleClickAction);

        DoubleClickActionsTVItem doubleClicksTVItem = Parent as DoubleClickActionsTVItem;
        // Removing an action can change which action wins for a DXF name across loaded files, so
        // the parent recomputes its children's icons.
        doubleClicksTVItem?.updateDoubleClickActionTVItemIcon();

        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns false for every name, so two sibling actions may share a name.
    /// </summary>
    protected override bool brotherExist(string name)
    {
      return false;
    }
  }
}
