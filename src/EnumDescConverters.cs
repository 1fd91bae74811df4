/*
 * The enum converters that PropertySpec names for the host's property kinds (PropertyConverters).
 * They are kept in one file because each is only an EnumDescConverter under its own name: they all
 * show enum values by their localized names and read them back. Those created for an enum type the
 * editor knows fix that type, so that they also convert text back without a property grid; the
 * others take the enum type from the edited property.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Localized names of toolbar control types (ControlType).
    /// </summary>
    internal class EnumDescConverterToolbarControlType : EnumDescConverter
    {
        public EnumDescConverterToolbarControlType()
            : base(typeof(ControlType))
        {
        }
    }

    /// <summary>
    /// Localized names of YesNoIgnoreToggle values.
    /// </summary>
    internal class YesNoIgnoreToggleConverter : CommonEnumConverter<YesNoIgnoreToggle>
    {
    }

    /// <summary>
    /// Localized names of RibbonButtonStyle values.
    /// </summary>
    internal class RibbonButtonStyleConverter : CommonEnumConverter<RibbonButtonStyle>
    {
    }

    /// <summary>
    /// Localized names of GalleryDisplayMode values.
    /// </summary>
    internal class GalleryDisplayModeConverter : CommonEnumConverter<GalleryDisplayMode>
    {
    }

    /// <summary>
    /// Localized names of the left/right orientation of a dockable window.
    /// </summary>
    internal class EnumDescConverterESWOrientLeftRight : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of known control types.
    /// </summary>
    internal class EnumDescConverterKnownControlType : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of toolbar controls.
    /// </summary>
    internal class ControlConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of flyout styles.
    /// </summary>
    internal class FlyoutStyleConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of flyout button styles.
    /// </summary>
    internal class ButtonStyleConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of orientations.
    /// </summary>
    internal class OrientationConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of visibility values.
    /// </summary>
    internal class VisibilityConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of ribbon separator styles.
    /// </summary>
    internal class RibbonSeparatorStyleConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of ribbon panel resize styles.
    /// </summary>
    internal class RibbonPanelResizeStyleConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of ribbon panel orientations.
    /// </summary>
    internal class RibbonPanelOrientConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of ribbon split button list styles.
    /// </summary>
    internal class RibbonSplitButtonListStyleConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of ribbon image sizes.
    /// </summary>
    internal class RibbonImageSizeConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of ribbon split button behaviours.
    /// </summary>
    internal class RibbonSplitButtonBehaviorConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of contextual tab display types.
    /// </summary>
    internal class ContextualTabDisplayTypeConverter : EnumDescConverter
    {
    }

    /// <summary>
    /// Localized names of update types.
    /// </summary>
    internal class UpdateTypeConverter : EnumDescConverter
    {
    }
}
