// Stand-in for the ZaldeLix CAD program's API (its customization library); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// What the customization library asks of the program that loads the editor; the program hands
    /// an implementation to CustomizationSection.HostServices.
    /// </summary>
    public interface IHostServices
    {
        /// <summary>The full path of a file found by its name, or null.</summary>
        string FindFile(string fileName);
    }

    /// <summary>The library's internal requests to the editor.</summary>
    public interface IInternalHostServices
    {
        /// <summary>Builds the property list of an object type when it is first needed.</summary>
        void GeneratePropertyCollection(ObjectType objectType);
    }
}
