// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// The small enums of macros, toolbars and dashboard panels.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The kind of a toolbar control (a drop-down list on a toolbar). The toolbar controls are the
    /// values above None up to Sheet.
    /// </summary>
    public enum ControlType
    {
        None,
        Layer,
        Linetype,
        Lineweight,
        Color,
        PlotStyle,
        TextStyle,
        DimStyle,
        TableStyle,
        Sheet
    }

    /// <summary>The kind of command a macro is.</summary>
    public enum MacroType
    {
        None,
        AliasFile,
        BrowserLabel,
        ButtonImage,
        ClickOnce,
        Gauge,
        Legacy,
        RibbonPanel,
        RibbonTab,
        Sheet,
        Shortcut,
        Toolbar
    }

    /// <summary>Where a tool panel sits on a dashboard panel: the upper half or the lower one.</summary>
    public enum PanelPosition
    {
        Default,
        LowerLeft
    }

    /// <summary>Whether a toolbar is shown by itself or kept hidden (a flyout's toolbar).</summary>
    public enum ToolbarVisible
    {
        NotVisible,
        Hidden
    }
}
