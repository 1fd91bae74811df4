/*
 * Checks a pending fold-panel size edit. The new value is merged into the panel's current minimum,
 * maximum and default sizes, and the three are then validated together.
 */
using EvnoTec.ZaldeLix.ApplicationServices;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Check the foldpanel Minimum, Maximum, Default size value. The maximum size should larger than other two.
    /// </summary>
    internal class RibbonFoldSizeValidator : IValidator
    {
        public bool isValid(System.EventArgs e)
        {
            // An event that carries no property data fails validation.
            PropertySpecEventArgs pse = e as PropertySpecEventArgs;
            if (pse == null)
            {
                return false;
            }
            try
            {
                RibbonFoldPanelTVItem item = pse.Bag.TreeViewItem as RibbonFoldPanelTVItem;
                RibbonFoldPanel foldPanel = item.FoldPanel;
                RibbonFoldPanelItemSize min = foldPanel.MinimumSize;
                RibbonFoldPanelItemSize max = foldPanel.MaximumSize;
                RibbonFoldPanelItemSize def = foldPanel.DefaultSize;
                // The edited property is matched by its localized display name. Any other property
                // leaves all three sizes unchanged, and they are still checked.
                if (pse.Property.Name == LocalDbCuiResources.GetString("PROP_Name_MinimumSize"))
                {
                    min = (RibbonFoldPanelItemSize)pse.Value;
                }
                else if(pse.Property.Name == LocalDbCuiResources.GetString("PROP_Name_DefaultSize"))
                {
                    def = (RibbonFoldPanelItemSize)pse.Value;
                }
                else if (pse.Property.Name == LocalDbCuiResources.GetString("PROP_Name_MaximumSize"))
                {
                    max = (RibbonFoldPanelItemSize)pse.Value;
                }
                return RibbonFoldPanel.ValidateMinMaxDefaultSize(min, max, def);
            }
            catch
            {
                // Any exception counts as invalid, such as a node that is not a fold panel (item
                // is null) or a value that is not a size.
                return false;
            }
        }
    }
}
