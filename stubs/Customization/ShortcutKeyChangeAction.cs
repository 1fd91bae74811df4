// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The kind of key that changed.</summary>
    public enum ShortcutKeyChangeAction
    {
        Accelerator,
        TemporaryOverride
    }
}
