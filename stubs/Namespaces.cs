// Stand-in for the ZaldeLix CAD program's API (namespaces the editor imports); not part of the editor.
// The editor's files import these namespaces with `using` although they use no type from them, and
// a `using` of a namespace that does not exist does not compile. Each namespace therefore holds
// one empty placeholder type, which is the only reason it is here. (EvnoTec.ZaldeLix.Windows exists
// through its real types; the runtime's namespaces are in Runtime/ImportedNamespaces.cs; the
// editor's own resources namespace, EvnoTec.ZaldeLix.Customization.resources, comes with the
// editor's resources.)

namespace Autodesk.AutoCAD.CUIFramework
{
    /// <summary>Placeholder: the namespace is imported by the editor's tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace ZwControls
{
    /// <summary>Placeholder: the namespace is imported by the editor's tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace ZwDataTypes
{
    /// <summary>Placeholder: the namespace is imported by the editor's tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace ZcUtil
{
    /// <summary>Placeholder: the namespace is imported by the editor's ribbon tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.Customization.PlotConfigurations
{
    /// <summary>Placeholder: the namespace is imported by the editor's ribbon tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.Windows.Interop
{
    /// <summary>Placeholder: the namespace is imported by the editor's ribbon tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.Windows.Ribbon
{
    /// <summary>Placeholder: the namespace is imported by the editor's ribbon tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Windows.Ribbon
{
    /// <summary>Placeholder: the namespace is imported by the editor's host services and workspace tree items.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Windows.Presentation
{
    /// <summary>Placeholder: the namespace is imported by the editor's resource helpers.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Windows.Presentation.Controls
{
    /// <summary>Placeholder: the namespace is imported by the editor's resource helpers.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Customization.AutoCADInterface
{
    /// <summary>Placeholder: the namespace is imported by the editor's toolbar preview.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvnoTec.ZaldeLix.Customization.ZcContentLoader
{
    /// <summary>Placeholder: the namespace is imported by the editor's unresolved-file tree item.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
