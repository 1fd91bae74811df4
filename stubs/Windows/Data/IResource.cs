// Stand-in for the ZaldeLix CAD program's API (its resource libraries); not part of the editor.
namespace EvnoTec.ZaldeLix.Windows.Data
{
    /// <summary>A resource library made by <see cref="ZwResourceCenter.CreateResourceLibrary"/>.</summary>
    public interface IResource
    {
        /// <summary>The library's string for the id, or null.</summary>
        string getResourceString(string id);
    }
}
