// Stand-in for the ZaldeLix CAD program's API (its runtime classes); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>An error reported by the program's runtime or database.</summary>
    [Serializable]
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }
}
