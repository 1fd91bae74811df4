/*
 * EnumDescConverter for one enum type, given as the type argument, so that it also converts text
 * back when it is created by type name with no property to read the type from.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Converts values of the enum T to and from their localized names.
    /// </summary>
    internal class CommonEnumConverter<T> : EnumDescConverter
    {
        public CommonEnumConverter()
            : base(typeof(T))
        {
        }
    }
}
