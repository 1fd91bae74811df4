/*
 * Where a dragged tree node (or a command from the command list) may be dropped relative to a
 * target node: beside it (Brother, above or below), into it (Child, on its middle), both, or not
 * at all. DropPermissionInfo pairs a node type with one of these.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Drop locations allowed on a tree node.
    /// </summary>
    public enum AllowedDropLocation
    {
        NotAllowed = 0,
        /// <summary>Same as NotAllowed.</summary>
        None = NotAllowed,
        /// <summary>Insert before or after the target node.</summary>
        Brother = 1,
        /// <summary>Insert into the target node.</summary>
        Child = 2,
        BrotherAndChild = Brother | Child
    }
}
