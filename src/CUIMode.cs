/*
 * What the editor shows first when a command opens it: the whole customization (CUI), the
 * keyboard shortcuts (SHORTCUTS) or the toolbars (TOOLBARS).
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Start mode of the customization editor.
    /// </summary>
    public enum CUIMode
    {
        MainCUI,
        Shortcuts,
        Toolbars
    }
}
