// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The aliases of a toolbar, menu, tool panel or dashboard panel.</summary>
    [Serializable]
    public class AliasCollection : StringCollection
    {
    }
}
