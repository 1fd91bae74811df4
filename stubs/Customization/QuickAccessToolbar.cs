// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A quick access toolbar of a file: a named list of ribbon items. A change of its items
    /// raises its Modified event.
    /// </summary>
    [Serializable]
    public class QuickAccessToolbar : CustomizationElement
    {
        private RibbonItemCollection mRibbonItems;

        /// <summary>A new toolbar with a free name, added to the group's quick access toolbars.</summary>
        public QuickAccessToolbar(MenuGroup menuGroup) : base(menuGroup)
        {
            if (menuGroup == null)
                return;
            GenerateUniqueName();
            menuGroup.QuickAccessToolbars.Add(this);
        }

        public RibbonItemCollection RibbonItems
        {
            get { return mRibbonItems ?? (mRibbonItems = new RibbonItemCollection(this)); }
        }

        /// <summary>Gives the toolbar the first name "Quick Access Toolbar n" that no other toolbar of its group has.</summary>
        public void GenerateUniqueName()
        {
            QuickAccessToolbarCollection toolbars = (Parent as MenuGroup)?.QuickAccessToolbars;
            string name;
            int n = 1;
            do
            {
                name = "Quick Access Toolbar " + n++;
            }
            while (toolbars != null && !toolbars.IsNameFree(name));
            Name = name;
        }
    }
}
