// Stand-in for the ZaldeLix CAD program's API (its ribbon library); not part of the editor.
namespace EvnoTec.ZaldeLix.Ribbon
{
    /// <summary>A live ribbon button that runs a command of a customization file.</summary>
    public class RibbonCommandButton : EvnoTec.Windows.RibbonButton
    {
    }
}
