/*
 * The namespace EvnoTec.ZaldeLix.Customization.resources, which the ribbon tree items import
 * (RibbonRowPanelTVItem, RibbonSplitButtonTVItem, RibbonSplitButtonCommandTVItem,
 * RibbonTabSelectorTVItem, RibbonTabTVItem) without using a type from it. A using of a namespace
 * that does not exist does not compile, so this class makes it exist; the editor's strings are
 * in its resource library ZwCuiRes.
 */
namespace EvnoTec.ZaldeLix.Customization.resources
{
    /// <summary>
    /// Placeholder: the namespace is imported by the editor's ribbon tree items.
    /// </summary>
    internal static class ResourcesNamespacePlaceholder
    {
    }
}
