/*
 * Declares an abstract base for leaf customization tree nodes that adds nothing of its own and
 * passes every constructor argument unchanged to the base node.
 */
namespace EvnoTec.ZaldeLix.Customization
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  abstract class CUIItemTVItem : CUITVItem
  {
    protected CUIItemTVItem(
      CustomizationSection custSection,
      object tag,
      TreeViewItemType treeViewItemType,
      TreeViewItemIconType iconType,
      string labelOrResourceId = null,
      bool isResourceId = false)
      : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
    {
    }
  }
}
