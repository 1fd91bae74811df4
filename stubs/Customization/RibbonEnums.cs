// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>How a ribbon button shows its image and text.</summary>
    public enum RibbonButtonStyle
    {
        Default,
        Large,
        SmallWithText
    }

    /// <summary>How a ribbon gallery shows its items.</summary>
    public enum GalleryDisplayMode
    {
        MINI,
        TEXT_ONLY,
        ICON_AND_TEXT,
        MULTI_ROW
    }

    /// <summary>The size of the items of a fold panel, from the smallest to the largest.</summary>
    public enum RibbonFoldPanelItemSize
    {
        Small,
        Medium,
        Large
    }

    /// <summary>How a fold panel behaves when the ribbon shrinks.</summary>
    public enum RibbonFoldPanelResizeStyle
    {
        Default,
        NoResize,
        Collapse
    }

    /// <summary>How a row panel (sub-panel) behaves when the ribbon shrinks.</summary>
    public enum RibbonRowPanelResizeStyle
    {
        Default,
        NoResize,
        Collapse
    }

    /// <summary>A setting that is switched on, switched off, or left as it is.</summary>
    public enum YesNoIgnoreToggle
    {
        Yes,
        No,
        Ignore
    }
}
