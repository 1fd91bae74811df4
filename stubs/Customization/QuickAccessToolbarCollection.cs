// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The quick access toolbars of a menu group.</summary>
    [Serializable]
    public class QuickAccessToolbarCollection : CustomizationCollection
    {
        public QuickAccessToolbarCollection(MenuGroup owner) : base(owner)
        {
        }

        public void Add(QuickAccessToolbar toolbar)
        {
            base.Add(toolbar);
        }

        /// <summary>Inserts a copy of the toolbar before the given one (or at the end); a name clash is resolved as the action says.</summary>
        public CustomizationElement Clone(QuickAccessToolbar source, QuickAccessToolbar insertBefore, ref ContainerCloneAction action)
        {
            QuickAccessToolbar copy = CloneElement(source, insertBefore, ref action) as QuickAccessToolbar;
            if (copy != null)
            {
                foreach (RibbonItem item in copy.RibbonItems)
                    MenuContainers.AdoptRibbonMacros(item, source.CustomizationSection, OwnerElement?.CustomizationSection);
            }
            return copy;
        }
    }
}
