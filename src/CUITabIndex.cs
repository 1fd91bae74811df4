/*
 * The editor's tabs, as the main window's SelectedTab reports them.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Tab of the customization editor.
    /// </summary>
    public enum CUITabIndex
    {
        MainCUI,
        Workspaces
    }
}
