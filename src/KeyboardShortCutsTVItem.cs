/*
 * Shows the section's accelerators as a lazily loaded tree node. When loaded, it adds one
 * ShortcutKeysTVItem child if the menu group has accelerators. Clones of shortcut keys and
 * temporary overrides are forwarded to the matching child container, which is found by its
 * localized header text. If no such child exists, a new container is built for the section's
 * collection and used to perform the clone.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System.Windows.Controls;

  class KeyboardShortCutsTVItem : KeyboardCommonTVItem
  {
    /// <summary>
    /// The array is empty, so no drop location is declared for this node.
    /// </summary>
    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {};

    public KeyboardShortCutsTVItem(
      AcceleratorCollection accelerators,
      CustomizationSection custSection)
      : base(custSection, accelerators, TreeViewItemType.KeyboardShortCuts, TreeViewItemIconType.KeyboardShortCuts, "ID_INFO3663", true)
    {
      // Unlike the double-click collection, this node always starts with a placeholder, even when
      // there is nothing to show.
      LazyLoad = true;
    }

    internal override void initChildItems()
    {
      if (LazyLoad)
      {
        createPlaceholderItem();
        return;
      }

      // Only the shortcut keys container is created here; temporary overrides get no child during
      // loading.
      if (CUIFile.MenuGroup.Accelerators != null)
      {
        ShortcutKeysTVItem shortcutKeysTVItem = new ShortcutKeysTVItem(CUIFile.MenuGroup.Accelerators, CUIFile);
        Items.Add(shortcutKeysTVItem);
        shortcutKeysTVItem.initChildItems();
      }
    }

    internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem,
   MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
    {
      CUITVItem targetCUITVItem = null;

      // only allow to drag ShortcutKeyTVItem or TemporaryOverrideTVItem
      if (sourceItem is ShortcutKeyTVItem)
      {
        // see if there is an already existed ShortcutKeysTVItem 
        targetCUITVItem = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3730"), Items);
        if (targetCUITVItem == null)
        {
          // otherwise we will have to create a new ShortcutKeysTVItem
          AcceleratorCollection shortcutKeyCollection = CUIFile.MenuGroup.Accelerators;
          // The new container is not added to Items; it only serves to carry out the clone.
          targetCUITVItem = new ShortcutKeysTVItem(shortcutKeyCollection, CUIFile);
        }
      }
      else if (sourceItem is TemporaryOverrideTVItem)
      {
        // see if there is an already existed TemporaryOverridesTVItem 
        targetCUITVItem = MultiSelectTreeView.FindTreeViewItem(LocalResources.GetString("ID_INFO3630"), Items);
        if (targetCUITVItem == null)
        {
          // otherwise we will have to create a new TemporaryOverridesTVItem
          TemporaryOverrideCollection temporaryOverrides = CUIFile.MenuGroup.TemporaryOverrides;

          targetCUITVItem = new TemporaryOverridesTVItem(temporaryOverrides, CUIFile);
        }
      }

      // Sources that are neither shortcut keys nor temporary overrides are not cloned.
      if (targetCUITVItem == null)
      {
        return null;
      }

      // The forwarded call keeps the original mouse target, mode and clone actions.
      return targetCUITVItem.OnCloneItem(
        sourceItem, mouseOverTVItem,
        overMode, ref mAction,
        ref cAction);
    }
  }
}
