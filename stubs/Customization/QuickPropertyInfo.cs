// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A property as the property inspector reports it: known by its dispatch id, or by its GUID
    /// when it is dynamic.
    /// </summary>
    public class QuickPropertyInfo
    {
        public string Name { get; set; }

        public int Dispid { get; set; }

        public bool Dynamic { get; set; }

        public string Guid { get; set; }
    }
}
