/*
 * Groups tablet menus, tablet buttons and image menus under one lazily loaded tree node that has
 * no Tag. When loaded, it adds a fully built child for each of those menu group collections that
 * is not null, in that order. It refuses every clone and offers only duplicate, copy and paste in
 * its context menu.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System.Windows.Controls;

  class LegacyTVItem : CUIContainerTVItem
  {
    public LegacyTVItem(CustomizationSection custSection)
      : base(custSection,
        null,
        TreeViewItemType.Legacy,
        TreeViewItemIconType.Legacy,
        "TV_Legacy",
        true)
    {
      // The first initChildItems only adds a placeholder until LazyLoad is cleared.
      LazyLoad = true;
    }

    /// <summary>
    /// An empty array, so no drop location is declared for this node.
    /// </summary>
    public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {};

    internal override void initChildItems()
    {
      if (LazyLoad)
      {
        createPlaceholderItem();
        return;
      }

        // Children are added in a fixed order: tablet menus, then tablet buttons, then image
        // menus, each built with its own children at once.
        TabletMenuCollection tabletMenus = CUIFile.MenuGroup.TabletMenus;
        if (tabletMenus != null)
      {
        TabletMenusTVItem tabletMenusTVItem = new TabletMenusTVItem(CUIFile.MenuGroup.TabletMenus, CUIFile);
        Items.Add(tabletMenusTVItem);
        tabletMenusTVItem.initChildItems();
      }

      ButtonGroupCollection digitizerButtons = CUIFile.MenuGroup.DigitizerButtons;
      if (digitizerButtons != null)
      {
        TabletButtonsTVItem tabletButtonsTVItem = new TabletButtonsTVItem(CUIFile.MenuGroup.DigitizerButtons, CUIFile);
        Items.Add(tabletButtonsTVItem);
        tabletButtonsTVItem.initChildItems();    
      }

      ImageMenuCollection imageMenus = CUIFile.MenuGroup.ImageMenus;
      if (imageMenus != null)
      {
        ImageMenusTVItem imageMenusTVItem = new ImageMenusTVItem(CUIFile.MenuGroup.ImageMenus, CUIFile);
        Items.Add(imageMenusTVItem);
        imageMenusTVItem.initChildItems();
      }
    }

    /// <summary>
    /// Every drop onto this grouping node returns null, so nothing is cloned here.
    /// </summary>
    internal override object OnCloneItem(CUITVItem sourceItem,
      CUITVItem mouseOverTVItem,
      MultiSelectTreeView.TVItemOverMode overMode,
      ref MacroCloneAction mAction,
      ref ContainerCloneAction cAction)
    {
      // do nothing for legacy TVItem
      return null;
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      addContextMenuDuplicateCopyPaste(cm, true, true, true);
    }
  }
}
