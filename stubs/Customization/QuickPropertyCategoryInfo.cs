// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>A property category as the property inspector reports it, with its properties.</summary>
    public class QuickPropertyCategoryInfo
    {
        public QuickPropertyCategoryInfo()
        {
            Properties = new List<QuickPropertyInfo>();
        }

        public int CategoryId { get; set; }

        public string Name { get; set; }

        public List<QuickPropertyInfo> Properties { get; set; }
    }
}
