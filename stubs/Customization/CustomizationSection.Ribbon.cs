// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The section's lookups of its quick access toolbars.</summary>
    public partial class CustomizationSection
    {
        /// <summary>The quick access toolbar of this file with the element id, or null.</summary>
        public QuickAccessToolbar getQuickAccessToolbar(string id)
        {
            QuickAccessToolbarCollection toolbars = MenuGroup?.QuickAccessToolbars;
            int index = toolbars == null || string.IsNullOrEmpty(id) ? -1 : toolbars.IndexOf(id);
            return index < 0 ? null : toolbars[index] as QuickAccessToolbar;
        }
    }
}
