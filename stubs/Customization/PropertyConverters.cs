// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The converter a property of the property view uses; the editor's PropertySpec maps each
    /// to a TypeConverter. None: the property's type converts itself.
    /// </summary>
    public enum PropertyConverters
    {
        None,
        Boolean,
        ButtonStyle,
        ContextualTabDisplayType,
        CuiControl,
        ESWOrientLeftRight,
        Flyout,
        FlyoutButtonStyle,
        GalleryDisplayMode,
        Group,
        KnownControlType,
        NumberError,
        Orientation,
        RibbonButtonStyle,
        RibbonFoldPanelItemSize,
        RibbonFoldPanelResizeStyle,
        RibbonImageSize,
        RibbonPanelOrient,
        RibbonPanelResizeStyle,
        RibbonSeparatorStyle,
        RibbonSplitButtonBehavior,
        RibbonSplitButtonListStyle,
        RibbotRowPanelResizeStyle,
        StringCollection,
        ToolbarControlType,
        UpdateType,
        Visibility,
        YesNoToggeState
    }
}
