// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// What the property inspector reports for one object: its property categories; the caller
    /// sets its local (display) name.
    /// </summary>
    public class QuickPropertyObjectInfo
    {
        public QuickPropertyObjectInfo()
        {
            Categories = new List<QuickPropertyCategoryInfo>();
        }

        public string LocalName { get; set; }

        public List<QuickPropertyCategoryInfo> Categories { get; set; }
    }
}
