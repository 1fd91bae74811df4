// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>The ribbon control library's shared settings.</summary>
    public static class ComponentManager
    {
        /// <summary>The clipboard format of ribbon items dragged onto the ribbon.</summary>
        public static string RibbonItemDragFormat
        {
            get { return "EvnoTec.Windows.RibbonItem"; }
        }
    }
}
