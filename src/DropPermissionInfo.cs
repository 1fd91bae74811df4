/*
 * Pairs a tree view item type with the drop location allowed for it; both values are set by the
 * constructor and cannot be changed afterwards.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Contains drop permission information
    /// </summary>
    public class DropPermissionInfo
    {
        public System.Type TreeViewItemType
        {
            get;
            private set;
        }

        public AllowedDropLocation DropLocation
        {
            get;
            private set;
        }

        public DropPermissionInfo(System.Type treeViewItemType, AllowedDropLocation dropLocation)
        {
            TreeViewItemType = treeViewItemType;
            DropLocation = dropLocation;
        }
    }
}
