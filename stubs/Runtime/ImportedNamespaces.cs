// Stand-in for the ZaldeLix CAD program's API (namespaces of its runtime); not part of the editor.
// The editor imports these namespaces but uses no type from them; a using of a namespace that does
// not exist is an error, so each holds one internal placeholder type.

namespace EvnoTec.ZaldeLix.EditorInput
{
    /// <summary>Keeps the namespace in existence for the editor's using directives.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Geometry
{
    /// <summary>Keeps the namespace in existence for the editor's using directives.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Internal
{
    /// <summary>Keeps the namespace in existence for the editor's using directives.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Interop
{
    /// <summary>Keeps the namespace in existence for the editor's using directives.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Interop.Common
{
    /// <summary>Keeps the namespace in existence for the editor's using directives.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
