/*
 * Shows a DoubleClickCollection as a tree node whose children are DoubleClickActionTVItem nodes,
 * loaded lazily behind a placeholder. After the children are built, the node gathers every loaded
 * customization file, the main one first and then the ordered partial ones. For each DXF name, the
 * last action found is the one that wins. Each child whose action is that winner gets the normal
 * icon, and a child whose action has the same DXF name but is not the winner gets the invalid
 * icon. Drops of actions and commands are turned into clones or in-place command replacements.
 * Reordering and DXF name changes both trigger the icon pass again.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;

  class DoubleClickActionsTVItem : CUIContainerTVItem
  {
    public DoubleClickCollection DoubleClickActions
    {
      get 
      { 
        return Tag as DoubleClickCollection;
      }
    }

    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
      new DropPermissionInfo(typeof(DoubleClickActionTVItem), AllowedDropLocation.Child),
      new DropPermissionInfo(typeof(DoubleClickCmdTVItem), AllowedDropLocation.Child)
    };

    public DoubleClickActionsTVItem(DoubleClickCollection doubleclickActions, CustomizationSection custSection)
      : base(custSection,
   doubleclickActions,
   TreeViewItemType.DoubleClickActions,
   TreeViewItemIconType.DoubleClickActions,
   "ID_INFO3658",
   true)
    {
      // While LazyLoad is set, the first initChildItems only adds a placeholder, and only if the
      // collection is not empty.
      LazyLoad = true;
    }

    internal override void initChildItems()
    {
      if (DoubleClickActions == null)
      {
        return;
      }

      // An empty collection gets no placeholder, so no expand arrow appears.
      if (LazyLoad && DoubleClickActions.Count > 0)
      {
        createPlaceholderItem();
        return;
      }

      // Each action node builds its own command child at once, so the whole subtree exists once
      // loaded.
      foreach (DoubleClickAction dblAction in DoubleClickActions)
      {
        DoubleClickActionTVItem retTVItem = new DoubleClickActionTVItem(dblAction, CUIFile);
        Items.Add(retTVItem);
        retTVItem.initChildItems();
      }

      // Runs after all action nodes exist because the icon pass pairs Items[i] with
      // DoubleClickActions[i] by position.
      updateDoubleClickActionTVItemIcon();
    }

    internal void updateDoubleClickActionTVItemIcon()
    {
      if (DoubleClickActions == null || 
        DoubleClickActions.Count == 0)
      {
        return;
      }

      // Maps each DXF name to the action that wins for it across all loaded files.
      Hashtable dblActionHashtable = new Hashtable();
      getValidDoubleClickActions(dblActionHashtable);

      // Pairs the model and tree by index. An action with no DXF name, or an index with no
      // matching action node (for example while only the placeholder is present), is skipped.
      for (int i = 0; i < DoubleClickActions.Count; ++i)
      {
        DoubleClickAction dblAction = DoubleClickActions[i];
        string dxfName = dblAction?.DxfName;

        if (string.IsNullOrEmpty(dxfName) || i >= Items.Count || !(Items[i] is DoubleClickActionTVItem))
        {
          continue;
        }

        // A DXF name missing from the map leaves that node's icon unchanged. For example, if the
        // main file and a later partial file both define an action for the same DXF name, the
        // partial one is stored last. Its node shows the normal icon and the main file's node
        // shows the invalid icon.
        if (dblActionHashtable.ContainsKey(dxfName))
        {
          // Actions are matched by ElementID, not by reference.
          if (dblAction.ElementID == (dblActionHashtable[dxfName] as DoubleClickAction).ElementID)
          {
            (Items[i] as DoubleClickActionTVItem).IconType = TreeViewItemIconType.DoubleClickAction;
          }
          else
          {
            (Items[i] as DoubleClickActionTVItem).IconType = TreeViewItemIconType.DoubleClickActionInvalid;
          }
        }
      }
    }

    private void getValidDoubleClickActions(Hashtable list)
    {
      // With no main file the map stays empty and no icons change.
      if (Document.MainCuiFile == null)
      {
        return;
      }

      // get it from all the loaded cui
      getValidDoubleClickActions(list, Document.MainCuiFile);
      // Partial files come after the main file, in the order getOrderedPartialCUIs gives, so their
      // actions overwrite earlier entries with the same DXF name.
      ArrayList partialCuis = Document.getOrderedPartialCUIs(Document.MainCuiDoc);
      foreach (CustomizationSection custSection in partialCuis)
      {
        getValidDoubleClickActions(list, custSection);
      }
    }

    private void getValidDoubleClickActions(Hashtable list, CustomizationSection custSection)
    {
      // A missing section, menu group or action collection adds nothing.
      if (custSection?.MenuGroup?.DoubleClickActions == null)
      {
        return;
      }

      foreach (DoubleClickAction dblAction in custSection.MenuGroup.DoubleClickActions)
      {
        // Actions with a null or empty DXF name never enter the map.
        if (string.IsNullOrEmpty(dblAction?.DxfName))
        {
          continue;
        }

        if (!list.ContainsKey(dblAction.DxfName))
        {
          list.Add(dblAction.DxfName, dblAction);
        }
        else
        {
          // If there are repeated DblClicks in different Cuis
          // We set it with latest found(May be priority of latest Cui is higher than stored one)
          list[dblAction.DxfName] = dblAction;
        }
      }
    }

    internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
    {
      // Multi-command drags are refused here, just as on action and command nodes.
      if (commandList != null &&
        commandList.Count > 1)
      {
        effect = DragDropEffects.None;
        return;
      }

      base.OnCommandListDragOver(commandList, ref effect);
    }

    internal override CUITVItem OnCommandListDrop(
      CommandListItem commandListItem, CUITVItem mouseOverTVItem, 
      MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
    {
      // Command-list drops onto the collection node itself never create anything.
      return null;
    }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
   MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      // The source is either a whole action, which is cloned, or a command, which is attached to
      // an action.
      DoubleClickActionTVItem dblActionItem = sourceItem as DoubleClickActionTVItem;
      DoubleClickCmdTVItem dblCmdItem = sourceItem as DoubleClickCmdTVItem;

      if (dblActionItem != null)
      {
        object insertribeItemObject;
        // A reference item for placement is looked up only when the mouse is over an action or
        // command node. Any mode other than Head means insert after it; otherwise Clone receives a
        // null reference.
        if (mouseOverTVItem is DoubleClickActionTVItem ||
        mouseOverTVItem is DoubleClickCmdTVItem)
        {
          insertribeItemObject = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Head ? true : false);
        }
        else
        {
          insertribeItemObject = null;
        }

        // The copy goes into this node's section menu group, and the new element is returned.
        return CUIFile.MenuGroup.DoubleClickActions.Clone(dblActionItem.Tag as DoubleClickAction, 
          insertribeItemObject as DoubleClickAction);
      }
      else if (dblCmdItem != null)
      {
        // A command dropped on an action replaces that action's command and expands it; this
        // branch returns null because the change is made in place.
        if (mouseOverTVItem is DoubleClickActionTVItem)
        {
          DoubleClickActionTVItem doubleClickActionTVItem = mouseOverTVItem as DoubleClickActionTVItem;

          if (doubleClickActionTVItem != null)
          {
            doubleClickActionTVItem.DoubleClickAction.DoubleClickCmd = new DoubleClickCmd(doubleClickActionTVItem.DoubleClickAction, dblCmdItem.Tag);
            if (!doubleClickActionTVItem.IsExpanded)
            {
              doubleClickActionTVItem.IsExpanded = true;
            }
          }
        }
        else if (mouseOverTVItem is DoubleClickCmdTVItem)
        {
          DoubleClickCmdTVItem doubleClickCmdTVItem = mouseOverTVItem as DoubleClickCmdTVItem;
          if (doubleClickCmdTVItem != null)
          {
            // A command dropped on another command replaces the command of that command's parent
            // action.
            DoubleClickActionTVItem doubleClickActionTVItem = doubleClickCmdTVItem.Parent as DoubleClickActionTVItem;
            if (doubleClickActionTVItem != null && doubleClickActionTVItem.DoubleClickAction != null)
            {
              doubleClickActionTVItem.DoubleClickAction.DoubleClickCmd = new DoubleClickCmd(doubleClickActionTVItem.DoubleClickAction, dblCmdItem.Tag);
              // The action's command node still holds the old command, so it is built again.
              doubleClickActionTVItem.reInitChildItems();
              if (!doubleClickActionTVItem.IsExpanded)
              {
                doubleClickActionTVItem.IsExpanded = true;
              }
            }
          }
        }
        else
        {
          // A command dropped anywhere else gets a new action in this section's menu group. The
          // new node is built, expanded and returned, not added to Items here.
          DoubleClickAction newDoubleClickAction = new DoubleClickAction(CUIFile.MenuGroup);
          newDoubleClickAction.DoubleClickCmd = new DoubleClickCmd(newDoubleClickAction, dblCmdItem.Tag);

          DoubleClickActionTVItem newDoubleClickActionTVItem = new DoubleClickActionTVItem(newDoubleClickAction, CUIFile);
          newDoubleClickActionTVItem.initChildItems();
          newDoubleClickActionTVItem.IsExpanded = true;

          return newDoubleClickActionTVItem;
        }
      }
      return null;
    }

    internal override ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
    {
      DoubleClickCollection col = Tag as DoubleClickCollection;
      // Reordering moves both the collection and the tree items, which changes the positional
      // pairing, so icons are recomputed.
      ItemCollection retItemCollection = reOrderingItems(col, draggedElements, mouseOverTVItem, insertAfter);
      updateDoubleClickActionTVItemIcon();
      return retItemCollection;
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      addEditContextMenuItem(cm, "ID_MENU0024", new RoutedEventHandler(commandNewDoubleClickAction));
      // Paste is enabled only when pasting is allowed and the node is editable.
      addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), 
        IsPasteAllowed() && IsEditEnable);
    }

    /// <summary>
    /// Static handler for DXF name changes. A null sender is ignored; otherwise every first-level
    /// DoubleClickActionsTVItem in the main window's tree recomputes its icons.
    /// </summary>
    internal static void DxfNameChanged(object sender, DoubleClickDxfNameChangedEventArgs eventArgs)
    {
      if (sender != null)
      {
        ArrayList dblActionsTVItems  = 
          MainWindow.Instance?.customizeTreeViewControl?.TreeView?.FindFirstLevelSubTVItemByType<DoubleClickActionsTVItem>();

        // we need to update all the DoubleclickActionTVItem in two DoubleClickActionsTVItems below
        // even if it is the first time to set value(eventArgs.OldValue will be "")
        // or remove it(eventArgs.Value will be "")
        if (dblActionsTVItems != null)
        {
          foreach (DoubleClickActionsTVItem dblActionsTVItem in dblActionsTVItems)
          {
            dblActionsTVItem?.updateDoubleClickActionTVItemIcon();
          }
        }
      }
    }
  }
}
