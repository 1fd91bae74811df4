/*
 * Builds, for the ribbon panel preview, the host ribbon's panel source of a customization ribbon
 * panel: one ribbon item per element of the panel's rows, named by the element's id so that a
 * click in the preview finds the element again.
 */
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Turns customization ribbon panels into the host ribbon's panel sources.
    /// </summary>
    public class ExpandersManager
    {
        public EvnoTec.Windows.RibbonPanelSource GetRibbonPanelSource(RibbonPanelSource panelSource)
        {
            EvnoTec.Windows.RibbonPanelSource source = new EvnoTec.Windows.RibbonPanelSource();
            source.Title = panelSource.Text;
            source.Tag = panelSource;
            foreach (object row in panelSource.Items)
            {
                IEnumerable items = (IEnumerable)(row as RibbonRow)?.Items ?? new object[] { row };
                foreach (RibbonItem item in items)
                {
                    EvnoTec.Windows.RibbonItem ribbonItem = new EvnoTec.Windows.RibbonItem();
                    ribbonItem.Id = item.ElementID;
                    ribbonItem.Text = item.Text;
                    source.Items.Add(ribbonItem);
                }
            }
            return source;
        }
    }
}
