// Stand-in for the ZaldeLix CAD program's API (its ribbon control library); not part of the editor.
namespace EvnoTec.Windows
{
    /// <summary>A split button of the live ribbon.</summary>
    public class RibbonSplitButton : RibbonButton
    {
    }
}
