// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The menu group's object type lists for quick properties and rollover tooltips.</summary>
    public partial class MenuGroup
    {
        private ObjectTypeCollection mQuickPropertiesObjectTypes;
        private ObjectTypeCollection mRolloverTooltipObjectTypes;

        public ObjectTypeCollection QuickPropertiesObjectTypes
        {
            get { return mQuickPropertiesObjectTypes ?? (mQuickPropertiesObjectTypes = new ObjectTypeCollection(this)); }
        }

        public ObjectTypeCollection RolloverTooltipObjectTypes
        {
            get { return mRolloverTooltipObjectTypes ?? (mRolloverTooltipObjectTypes = new ObjectTypeCollection(this)); }
        }
    }
}
