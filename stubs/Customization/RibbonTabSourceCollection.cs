// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The ribbon tabs of a file's ribbon.</summary>
    [Serializable]
    public class RibbonTabSourceCollection : CustomizationCollection
    {
        public RibbonTabSourceCollection(RibbonRoot owner) : base(owner)
        {
        }

        public void Add(RibbonTabSource tab)
        {
            base.Add(tab);
        }

        public void Insert(int index, RibbonTabSource tab)
        {
            base.Insert(index, tab);
        }

        /// <summary>The first tab with this name (ignoring case), or null.</summary>
        public RibbonTabSource FindRibbonTabWithName(string name)
        {
            return FindByName(name) as RibbonTabSource;
        }
    }
}
