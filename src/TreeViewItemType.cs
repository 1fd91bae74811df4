/*
 * The kind of node a customization tree item is. Each tree item passes its kind to the CUITVItem
 * constructor; callers compare it to pick help texts, menus and drop rules.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Kind of a customization tree node.
    /// </summary>
    /// <remarks>
    /// The order matters: InformationResource tests <c>type &lt;= Menus</c>, so Workspaces and
    /// ToolBars must stay before Menus, and every other node type it handles after it.
    /// </remarks>
    public enum TreeViewItemType
    {
        Unknown,
        Workspaces,
        Workspace,
        ToolBars,
        ToolBar,
        Flyout,
        ToolBarControlItem,
        ToolBarItemSeparator,
        Menus,
        Menu,
        ShortcutMenus,
        ShortcutMenu,
        KeyboardShortCuts,
        ShortcutKeys,
        ShortcutKey,
        TemporaryOverrides,
        TemporaryOverride,
        DoubleClickActions,
        DoubleClickAction,
        DoubleClickCmd,
        MouseButtons,
        LispFiles,
        LispFile,
        Legacy,
        TabletMenus,
        TabletMenu,
        TabletMenuRow,
        TabletMenuColumn,
        TabletButtons,
        TabletButton,
        TabletClick,
        ScreenMenus,
        ScreenMenu,
        ScreenMenuLine,
        ImageMenus,
        ImageMenu,
        ImageSlide,
        Panels,
        Panel,
        PanelRow,
        PanelSeparator,
        PartialCUIFiles,
        PartialCUIFile,
        UnresolvedCUIFile,
        QuickAccessToolbars,
        QuickProperty,
        RolloverTooltip,
        RibbonRoot,
        RibbonTabSet,
        RibbonTab,
        RibbonPanels,
        RibbonPanel,
        RibbonPanelSource,
        RibbonRow,
        RibbonRowPanel,
        RibbonFoldPanel,
        RibbonItem,
        RibbonItemSeparator,
        RibbonSplitButton,
        RibbonContextualTabStates
    }
}
