// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Values of a workspace element's Display: 1 shows it; 0 hides it.</summary>
    public static class ShowHideMode
    {
        public const int Show = 1;
    }
}
