namespace EvnoTec.ZaldeLix.Customization
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  /// <summary>
  /// Shared base for the keyboard nodes; it gives them no context menu entries of their own.
  /// </summary>
  class KeyboardCommonTVItem : CUIContainerTVItem
  {
    protected KeyboardCommonTVItem(
CustomizationSection custSection,
object tag,
TreeViewItemType treeViewItemType,
TreeViewItemIconType iconType,
string labelOrResourceId,
bool isResourceId)
: base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
    {
    }

    protected override void addContextMenuItems(ContextMenu cm)
    {
      // don't allow users to add new temporary overrides and shortcut
    }

    /// <summary>
    /// Intentionally empty, so callers get no new override from it.
    /// </summary>
    public static void CreateTemporaryOverride(CustomizationSection custSection, CUITVItem parentItem)
    {
      // do not support creating shortcut key and temporary override
    }
  }
}
