/*
 * Hosts a live preview of one ribbon panel inside a grid and keeps it in step with the
 * customization tree. InitPreviewPanel stores the panel and its main window, then replaces the
 * grid's content with a new preview control built from the panel's source. Selecting an item in
 * that preview is sent back to the main window, which selects the matching tree node.
 * UpdatePreview rebuilds the source from the expanders manager and runs InitPreviewPanel again.
 * HidePreview drops the panel, so ShowPreview does nothing until a panel is set again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.Internal.Windows;
using EvnoTec.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// RibbonPanelPreviewControl.xaml 的交互逻辑
    /// </summary>
    public partial class RibbonPanelPreviewControl : UserControl
    {
        internal MainWindow ParentWindow { get; private set; }
        internal EvnoTec.Windows.RibbonPanel PreviewPanel { get; private set; }
        internal UIElementCollection Children { get { return ribbonPanelPreviewGrid.Children; } }
        public bool PreviewShow { get { return PreviewPanel != null && Visibility == Visibility.Visible; } }
        /// <summary>
        /// True when the held panel no longer shows what its panel source now holds.
        /// </summary>
        public bool IsDirty { get { return PreviewPanel?.Source?.Tag is RibbonPanelSource panelSource && describe(PreviewPanel.Source) != describe(MainWindow.ExpandersMgr.GetRibbonPanelSource(panelSource)); } }
        private static string describe(EvnoTec.Windows.RibbonPanelSource source)
        {
            return source.Title + "\n" + string.Join("\n", source.Items.Select(i => i.Id + "\t" + i.Text));
        }
        public RibbonPanelPreviewControl()
        {
            InitializeComponent();
        }
        protected void previewPanelItemSelectionChanged(object sender, RibbonItemSelectionChangedEventArgs e)
        {
            ParentWindow?.SelectRibbonPanelItemInTree(e.NewSelectedItem);
        }
        public void UpdatePreview()
        {
            if (PreviewPanel?.Source != null)
            {
                // The source's Tag holds the customization-side panel source the preview was built
                // from; without it nothing is refreshed.
                if (PreviewPanel.Source.Tag is RibbonPanelSource panelSource)
                {
                    EvnoTec.Windows.RibbonPanelSource tempSource = MainWindow.ExpandersMgr.GetRibbonPanelSource(panelSource);
                    // The new source keeps the same Tag, so later updates can find the panel
                    // source again.
                    tempSource.Tag = panelSource;
                    PreviewPanel.Source = tempSource;
                    InitPreviewPanel(PreviewPanel, ParentWindow);
                }
            }
        }
        public void InitPreviewPanel(EvnoTec.Windows.RibbonPanel ribbonPanel, MainWindow parentWindow)
        {
            PreviewPanel = ribbonPanel;
            ParentWindow = parentWindow;
            EvnoTec.Internal.Windows.RibbonPanelPreviewControl previewControl = new EvnoTec.Internal.Windows.RibbonPanelPreviewControl();
            previewControl.Source = ribbonPanel.Source;
            previewControl.SelectedItemChanged += this.previewPanelItemSelectionChanged;
            previewControl.Margin = new Thickness(10, 10, 0, 0);
            previewControl.HorizontalAlignment = HorizontalAlignment.Left;
            previewControl.VerticalAlignment = VerticalAlignment.Top;
            // Clearing first keeps exactly one preview control in the grid.
            Children.Clear();
            Children.Add(previewControl);
        }
        public void HidePreview()
        {
            Visibility = Visibility.Hidden;
            if (PreviewPanel != null)
            {
                PreviewPanel = null;
            }
        }
        public void ShowPreview()
        {
            if (PreviewPanel != null)
            {
                IsEnabled = true;
                Visibility = Visibility.Visible;
            }
        }
    }
}
