/*
 * Builds a read-only WPF preview of a Toolbar. PreviewInit clears the toolBar control and refills
 * it from the toolbar's items: buttons, separators, controls and flyouts each become a preview
 * control, and the large-image setting picks which image is used. Flyout images come from
 * getToolbarImageForFlyout, which follows chains of flyouts recursively and uses a static set to
 * stop on cycles. Mouse move and mouse down events are marked handled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvnoTec.ZaldeLix.Customization.AutoCADInterface;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for NoDargToolbarPreview.xaml
    /// </summary>
    public partial class NoDargToolbarPreview : UserControl
    {
        /// <summary>
        /// Remembered by PreviewInit so that UpdatePreview can rebuild from the same toolbar.
        /// </summary>
        internal Toolbar Toolbar { get; set; }

        /// <summary>
        /// Toolbars on the current flyout image search path. The set is static and shared by all
        /// previews, and each entry is removed once its recursive call returns.
        /// </summary>
        private static readonly HashSet<Toolbar> mFlyoutToolbarsInSearch = new HashSet<Toolbar>();

        /// <summary>
        /// True only after a rebuild finishes, because PreviewInit collapses the control first and
        /// shows it again at the end.
        /// </summary>
        public bool PreviewShow
        {
            get { return toolBar.Visibility == Visibility.Visible; }
        }

        public NoDargToolbarPreview()
        {
            InitializeComponent();
            if (StaticResources.ToolBarButtonUseLargeImage)
            {
                this.FontSize = 20;
            }
        }

        /// <summary>
        /// Does nothing until a toolbar has been set, because PreviewInit returns early on null.
        /// </summary>
        public void UpdatePreview()
        {
            PreviewInit(this.Toolbar);
        }

        public void PreviewInit(Toolbar toolbar)
        {
            // toolBar is the XAML control and Toolbar is the data being shown; both must exist
            // before anything is touched.
            if (toolbar is null || toolBar is null)
            {
                return;
            }
            this.Toolbar = toolbar;
            toolBar.Header = this.Toolbar.Name;
            // Hidden while items are cleared and added again; if an item throws partway through
            // the loop, the control stays collapsed.
            toolBar.Visibility = Visibility.Collapsed;
            toolBar.Items.Clear();
            var cs = this.Toolbar.CustomizationSection;
            foreach (var toolbarItem in this.Toolbar.ToolbarItems)
            {
                if (toolbarItem is ToolbarButton)
                {
                    var tbButton = (ToolbarButton)toolbarItem;
                    if (tbButton.IsSeparator)
                    {
                        var tbSeparator = new PreviewToolBarSeparator(toolbarItem as ToolbarItemBase);
                        // Separators are kept out of the overflow menu so the preview layout
                        // matches the item order.
                        ToolBar.SetOverflowMode(tbSeparator, OverflowMode.Never);
                        tbSeparator.AllowDrop = false;
                        toolBar.Items.Add(tbSeparator);
                    }
                    else
                    {
                        // A button without a macro gets a null image and keeps the default look of
                        // its preview button.
                        var macro = cs.getMacroForToolbarButton(tbButton);
                        var img = StaticResources.ToolBarButtonUseLargeImage ? macro?.LargeImageSource : macro?.SmallImageSource;
                        addPreviewToolbarButton(img, tbButton);
                    }
                }
                else if (toolbarItem is ToolbarControl)
                {
                    addPreviewToolbarCombo(toolbarItem as ToolbarItemBase);
                }
                else if (toolbarItem is ToolbarFlyout)
                {
                    var flyout = toolbarItem as ToolbarFlyout;
                    getToolbarImageForFlyout(flyout, out string smallImage, out string largeImage);
                    // Both names must resolve; if either one is missing, the flyout is shown
                    // without an image.
                    if (smallImage != null && largeImage != null)
                    {
                        // The third argument is true when small images are in use.
                        var img = ImageManager.GetImageSoure(StaticResources.ToolBarButtonUseLargeImage ? largeImage : smallImage,
                                                             cs.MenuGroupName,
                                                             !StaticResources.ToolBarButtonUseLargeImage);
                        addPreviewToolbarButton(img, flyout);
                    }
                    else
                    {
                        addPreviewToolbarButton(null, flyout);
                    }
                }
                else
                {
                    // Unknown item kinds still get an empty placeholder button with no backing
                    // item, so the preview keeps one slot for each toolbar item.
                    addPreviewToolbarButton(null, null); //Just simulate
                }

            }
            toolBar.Visibility = Visibility.Visible;
        }

        private void addPreviewToolbarButton(ImageSource imageSource, ToolbarItemBase tbItem)
        {
            var btn = new PreviewToolBarButton(tbItem);
            btn.Background = StaticResources.ThemeBackgroundBrush;
            btn.BorderThickness = new Thickness(1);
            btn.BorderBrush = StaticResources.ThemeBackgroundBrush;
            btn.AllowDrop = false;
            //For mannual button which not have a imagesource / And customer completed the image
            if (imageSource != null)
            {
                // A null image leaves the button's own default image in place.
                btn.ImageSource = imageSource;
            }
            toolBar.Items.Add(btn);
        }

        private void addPreviewToolbarCombo(ToolbarItemBase tbItem)
        {
            ComboBox cbx = new PreviewToolBarComboBox(tbItem);
            // The preview combo box shows no entries; only its frame is drawn.
            cbx.Items.Clear();
            cbx.BorderThickness = new Thickness(1);
            cbx.BorderBrush = StaticResources.ThemeBackgroundBrush;
            cbx.AllowDrop = false;

            toolBar.Items.Add(cbx);
        }

        /// <summary>
        /// Resolves flyout images in this order: the flyout's own icons when UseOwnIcon is set;
        /// otherwise the CUI file for its menu group, then the toolbar with the flyout's
        /// unqualified alias, then that toolbar's first item. A non-separator button there supplies
        /// its macro images, and a nested flyout is resolved recursively. Both outputs start as
        /// null, so every early return reports no image.
        /// </summary>
        private static void getToolbarImageForFlyout(ToolbarFlyout flyout, out string smallImage, out string largeImage)
        {
            smallImage = largeImage = null;
            if (flyout is null)
            {
                return;
            }

            if (flyout.UseOwnIcon)
            {
                smallImage = flyout.SmallImage;
                largeImage = flyout.LargeImage;
                return;
            }

            // If no file is found for the flyout's menu group, both names stay null.
            var cs = MainWindow.GetCUIFileFromGroup(flyout.MenuGroup);
            if (cs is null)
            {
                return;
            }

            var toolbar = cs.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.UnqualifiedAlias);
            // Only the first item is checked; an empty toolbar leaves both names null.
            if (toolbar is not null && toolbar.ToolbarItems.Count > 0)
            {
                var item = toolbar.ToolbarItems[0];
                var button = item as ToolbarButton;
                var flyout1 = item as ToolbarFlyout;
                if (button is not null && !button.IsSeparator)
                {
                    smallImage = button.MenuMacroReference.macro.SmallImage;
                    largeImage = button.MenuMacroReference.macro.LargeImage;
                }

                // Add returns false when the toolbar is already on the path, which skips the
                // recursion. Example: flyout A finds toolbar T1 whose first item is flyout B; B
                // finds T2, whose first item is flyout C pointing back to T1. Add(T1) then fails,
                // so C's search stops with null names.
                if (flyout1 is not null && mFlyoutToolbarsInSearch.Add(toolbar))
                {
                    // Toolbars already in the current search are skipped, so flyouts that point to
                    // each other in a cycle end the search.
                    try
                    {
                        // The nested call overwrites both outputs, including with null when it
                        // finds nothing.
                        getToolbarImageForFlyout(flyout1, out smallImage, out largeImage);
                    }
                    finally
                    {
                        // Removing in finally empties the set after the outermost call, even when
                        // the recursion throws, so later searches are not blocked.
                        mFlyoutToolbarsInSearch.Remove(toolbar);
                    }
                }
            }
        }

        /// <summary>
        /// Mouse moves and presses are marked handled so they go no further along their route.
        /// </summary>
        private void toolbarPreviewMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        private void toolbarPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
