namespace EvnoTec.ZaldeLix.Customization
{
  /// <summary>
  /// Placeholder for lazy loaded items.
  /// </summary>
  internal class CUIPlaceholderTVItem : CUITVItem
  {
    internal CUIPlaceholderTVItem()
    {
      Header = "*";
    }
  }
}
