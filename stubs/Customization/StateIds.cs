// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Values of the state of quick-property elements. The state is a plain int: a property whose
    /// state is 1 is set (shown in the panel), 0 is clear.
    /// </summary>
    public static class StateIds
    {
        /// <summary>The element was changed by the editor; for a property, the set state.</summary>
        public const int Changed = 1;
    }
}
