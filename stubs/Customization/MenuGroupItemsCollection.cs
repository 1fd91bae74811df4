// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A collection that the menu group holds directly.</summary>
    [Serializable]
    public class MenuGroupItemsCollection : CustomizationCollection
    {
        public MenuGroupItemsCollection(MenuGroup owner) : base(owner)
        {
        }

        /// <summary>The menu group that holds the collection.</summary>
        public MenuGroup Owner
        {
            get { return OwnerElement as MenuGroup; }
        }
    }
}
