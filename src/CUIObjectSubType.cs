/*
 * A subtype of a CUIObjectType entry (a kind of the drawing class, named by its GUID), with the
 * state the edit window shows it in.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A subtype of a drawing class offered for quick-property customization.
    /// </summary>
    internal class CUIObjectSubType
    {
        internal enum ObjectState
        {
            Enabled,
            Disabled
        }

        public CUIObjectType Parent { get; private set; }

        public string ClassName { get; private set; }

        public string DisplayName { get; private set; }

        public string GUID { get; private set; }

        /// <summary>
        /// Disabled for a subtype the edited object type collection holds already.
        /// </summary>
        public ObjectState State { get; set; }

        /// <summary>
        /// True for a subtype newly found beside the saved ones of its class.
        /// </summary>
        public bool IsEnabled { get; set; }

        public CUIObjectSubType(CUIObjectType parent, string className, string displayName, string guid)
        {
            Parent = parent;
            ClassName = className;
            DisplayName = displayName;
            GUID = guid;
        }
    }
}
