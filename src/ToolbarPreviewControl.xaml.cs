using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
	public class ToolbarPreviewControl : UserControl, System.Windows.Markup.IComponentConnector
	{
		private Control mSelectedControl;

		internal ToolbarPreviewControl toolbarPreview;

		internal System.Windows.Controls.ToolBar toolBar;

		private bool _contentLoaded;

		public Toolbar Toolbar { get; private set; }

		private static readonly HashSet<Toolbar> mFlyoutToolbarsInSearch = new HashSet<Toolbar>();

		internal ToolbarItemBase SelectedItem { get; set; }

		internal Control SelectedControl
		{
			get
			{
				return mSelectedControl;
			}
			set
			{
				if (mSelectedControl != null)
				{
					mSelectedControl.BorderBrush = StaticResources.ThemeBackgroundBrush;
				}
				if (value != null && (value is PreviewToolBarButton || value is PreviewToolBarComboBox))
				{
					value.BorderBrush = StaticResources.HighlightBrush;
				}
				mSelectedControl = value;
			}
		}

		public bool PreviewShow
		{
			get
			{
				return toolBar.Visibility == Visibility.Visible;
			}
		}

		public bool IsDirty
		{
			get
			{
				if (Toolbar == null)
				{
					return false;
				}
				if (Toolbar.ToolbarItems.Count != toolBar.Items.Count)
				{
					return true;
				}
				for (int i = 0; i < toolBar.Items.Count; i++)
				{
					if ((toolBar.Items[i] as IPreviewToolBarItem)?.ToolbarItem != Toolbar.ToolbarItems[i])
					{
						return true;
					}
				}
				return false;
			}
		}

		public ToolbarPreviewControl()
		{
			InitializeComponent();
			if (StaticResources.ToolBarButtonUseLargeImage)
			{
				FontSize = 20.0;
			}
		}

		public void UpdatePreview()
		{
			ToolbarItemBase selectButton = SelectedItem;
			PreviewInit(Toolbar);
			SelectToolBarItem(selectButton, updateTree: true);
		}

		public void PreviewInit(Toolbar toolbar)
		{
			if (toolbar == null || toolBar == null)
			{
				return;
			}
			if (Toolbar != null)
			{
				Toolbar.ToolbarNameChanged -= setToolbarTitle;
			}
			Toolbar = toolbar;
			Toolbar.ToolbarNameChanged += setToolbarTitle;
			toolBar.Header = Toolbar.Name;
			toolBar.Visibility = Visibility.Hidden;
			toolBar.Items.Clear();
			SelectedItem = null;
			CustomizationSection customizationSection = ((ElementBase)Toolbar).CustomizationSection;
			foreach (ToolbarItemBase toolbarItem in Toolbar.ToolbarItems)
			{
				if (toolbarItem is ToolbarButton)
				{
					ToolbarButton toolbarButton = (ToolbarButton)toolbarItem;
					if (toolbarButton.IsSeparator)
					{
						PreviewToolBarSeparator previewToolBarSeparator = new PreviewToolBarSeparator(toolbarItem as ToolbarItemBase);
						System.Windows.Controls.ToolBar.SetOverflowMode(previewToolBarSeparator, OverflowMode.Never);
						toolBar.Items.Add(previewToolBarSeparator);
					}
					else
					{
						Macro macro = customizationSection.getMacroForToolbarButton(toolbarButton);
						ImageSource imageSource = (StaticResources.ToolBarButtonUseLargeImage ? macro?.LargeImageSource : macro?.SmallImageSource);
						addPreviewToolbarButton(imageSource, toolbarButton);
					}
				}
				else if (toolbarItem is ToolbarControl)
				{
					addPreviewToolbarCombo(toolbarItem as ToolbarItemBase);
				}
				else if (toolbarItem is ToolbarFlyout)
				{
					ToolbarFlyout flyout = toolbarItem as ToolbarFlyout;
					getToolbarImageForFlyout(flyout, out var smallImage, out var largeImage);
					if (smallImage != null && largeImage != null)
					{
						ImageSource imageSoure = ImageManager.GetImageSoure(StaticResources.ToolBarButtonUseLargeImage ? largeImage : smallImage, customizationSection.MenuGroupName, !StaticResources.ToolBarButtonUseLargeImage, false);
						addPreviewToolbarButton(imageSoure, flyout);
					}
					else
					{
						addPreviewToolbarButton(null, flyout);
					}
				}
				else
				{
					addPreviewToolbarButton(null, null);
				}
			}
			toolBar.Visibility = Visibility.Visible;
		}

		private void addPreviewToolbarButton(ImageSource imageSource, ToolbarItemBase tbItem)
		{
			PreviewToolBarButton previewToolBarButton = new PreviewToolBarButton(tbItem);
			previewToolBarButton.Background = StaticResources.ThemeBackgroundBrush;
			previewToolBarButton.BorderThickness = new Thickness(1.0);
			previewToolBarButton.BorderBrush = StaticResources.ThemeBackgroundBrush;
			if (imageSource != null)
			{
				previewToolBarButton.ImageSource = imageSource;
			}
			toolBar.Items.Add(previewToolBarButton);
		}

		private void addPreviewToolbarCombo(ToolbarItemBase tbItem)
		{
			ComboBox comboBox = new PreviewToolBarComboBox(tbItem);
			comboBox.Items.Clear();
			comboBox.BorderThickness = new Thickness(1.0);
			comboBox.BorderBrush = StaticResources.ThemeBackgroundBrush;
			toolBar.Items.Add(comboBox);
		}

		private static void getToolbarImageForFlyout(ToolbarFlyout flyout, out string smallImage, out string largeImage)
		{
			smallImage = (largeImage = null);
			if (flyout != null)
			{
				if (flyout.UseOwnIcon)
				{
					smallImage = flyout.SmallImage;
					largeImage = flyout.LargeImage;
					return;
				}
				CustomizationSection cUIFileFromGroup = MainWindow.GetCUIFileFromGroup(flyout.MenuGroup);
				if (cUIFileFromGroup != null)
				{
					Toolbar toolbar = cUIFileFromGroup.MenuGroup.Toolbars.FindToolbarWithAlias(flyout.UnqualifiedAlias);
					if (toolbar != null && toolbar.ToolbarItems.Count > 0)
					{
						ToolbarItemBase firstItem = toolbar.ToolbarItems[0];
						if (firstItem is ToolbarButton toolbarButton && !toolbarButton.IsSeparator)
						{
							smallImage = toolbarButton.MenuMacroReference.macro.SmallImage;
							largeImage = toolbarButton.MenuMacroReference.macro.LargeImage;
						}
						// Toolbars already in the current search are skipped, so flyouts that point to
						// each other in a cycle end the search.
						if (firstItem is ToolbarFlyout nestedFlyout && mFlyoutToolbarsInSearch.Add(toolbar))
						{
							try
							{
								getToolbarImageForFlyout(nestedFlyout, out smallImage, out largeImage);
							}
							finally
							{
								mFlyoutToolbarsInSearch.Remove(toolbar);
							}
						}
					}
				}
			}
		}

		public void SelectToolBarItem(ToolbarItemBase toolbarItemBase)
		{
			if (Toolbar != null)
			{
				if (toolbarItemBase == null)
				{
					SelectToolBarItem(null, toolbarItemBase, updateTree: false);
				}
				else
				{
					SelectToolBarItem(toolbarItemBase, updateTree: false);
				}
			}
		}

		public void SelectToolBarItem(ToolbarItemBase toolbarItemBase, bool updateTree)
		{
			foreach (Control item in toolBar.Items)
			{
				if (item is IPreviewToolBarItem previewItem && previewItem.ToolbarItem == toolbarItemBase)
				{
					SelectToolBarItem(item, toolbarItemBase, updateTree);
					break;
				}
			}
		}

		public void SelectToolBarItem(Control control, ToolbarItemBase toolbarItemBase, bool updateTree)
		{
			SelectedControl = control;
			if (control != null)
			{
				SelectedItem = toolbarItemBase;
				if (updateTree)
				{
					MainWindow.Instance.SelectToolbarItemInTree(Toolbar, toolbarItemBase);
				}
			}
		}

		public void PreviewExit()
		{
			HidePreview();
			if (Toolbar != null)
			{
				Toolbar.ToolbarNameChanged -= setToolbarTitle;
				Toolbar = null;
			}
		}

		public void HidePreview()
		{
			toolBar.Visibility = Visibility.Collapsed;
		}

		public void ShowPreview()
		{
			displayToolbar(SelectedItem);
		}

		private void displayToolbar(ToolbarItemBase selectButton)
		{
			SelectToolBarItem(selectButton);
		}

		private void setToolbarTitle(object sender, ToolbarNameChangedEventArgs e)
		{
			toolBar.Header = e.ToolbarChanged.Name;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/ObbeVo;component/evnotec/zaldelix/customization/toolbarpreview/toolbarpreviewcontrol.xa" +
				                                            "ml", System.UriKind.Relative);

				System.Windows.Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				toolbarPreview = (ToolbarPreviewControl)target;
				break;
			case 2:
				toolBar = (System.Windows.Controls.ToolBar)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
