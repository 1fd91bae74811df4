// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    public interface IPropertyBag
    {
    }

    internal static class PropertyBagFiller
    {
        public static void Fill(CustomizationElement element, IPropertyBag bag)
        {
        }
    }
}
