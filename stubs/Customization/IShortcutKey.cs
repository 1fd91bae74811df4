// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An element bound to a key: an accelerator or a temporary override.</summary>
    public interface IShortcutKey
    {
        /// <summary>The key, such as "CTRL+SHIFT+K".</summary>
        string ShortcutKey();

        /// <summary>The name shown for the key.</summary>
        string ShortcutName();
    }
}
