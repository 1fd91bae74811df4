// Stand-in for the ZaldeLix CAD program's API (its resource libraries); not part of the editor.
using System.Resources;

namespace EvnoTec.ZaldeLix.Windows.Data
{
    /// <summary>A resource library read through the string table of a resource assembly; ids ignore case.</summary>
    internal class ResourceLibrary : IResource
    {
        private readonly ResourceManager mManager;

        public ResourceLibrary(ResourceManager manager)
        {
            mManager = manager;
            mManager.IgnoreCase = true;
        }

        public string getResourceString(string id)
        {
            return id == null ? null : mManager.GetString(id);
        }
    }
}
