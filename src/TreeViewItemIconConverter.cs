/*
 * WPF one-way converters for tree icons. A tree icon type is mapped through iconDic to an image
 * name, and a _LIGHT suffix in that name is turned into the theme choice. A shortcut key status is
 * mapped to one of three images that are loaded in advance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using EvnoTec.ZaldeLix.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Image converter for TreeViewItem
    /// </summary>
    internal class TreeViewItemIconConverter : IValueConverter
    {
        /// <summary>
        /// Maps each tree node icon type to an image resource name. An empty string means the type
        /// has no image of its own, and Convert then falls back to the ZWRC_ZALDELIX image. Several
        /// types share one name, for example RibbonSubPanel, RibbonRow and RibbonControl.
        /// </summary>
        public static Dictionary<TreeViewItemIconType, string> iconDic = new Dictionary<TreeViewItemIconType, string>
        {
            { TreeViewItemIconType.ZaldeLix, "ZWRC_ZALDELIX" },
            { TreeViewItemIconType.Workspaces, "ZWRC_WORKSPACE" },
            { TreeViewItemIconType.Workspace, "ZWRC_WORKSPACEITEM" },
            { TreeViewItemIconType.QuickAccessToolbars, "ZWRC_QAT_LIGHT" },
            { TreeViewItemIconType.QuickAccessToolbar, "ZWRC_QATITEM_LIGHT" },
            { TreeViewItemIconType.RibbonRoot, "ZWRC_RIBBON_LIGHT" },
            { TreeViewItemIconType.RibbonTabs, "ZWRC_RIBBONTAB_LIGHT" },
            { TreeViewItemIconType.RibbonTab, "ZWRC_RIBBONTABITEM_LIGHT" },
            { TreeViewItemIconType.RibbonContextualTabStates, "ZWRC_RIBBONCONTEXT_LIGHT" },
            { TreeViewItemIconType.RibbonTabSelector, "ZWRC_RIBBONCONTEXTITEM_LIGHT" },
            { TreeViewItemIconType.RibbonPanel, "ZWRC_RIBBONPANEL_LIGHT" },
            { TreeViewItemIconType.RibbonSubPanel, "ZWRC_RIBBONPANELITEM_LIGHT" },
            { TreeViewItemIconType.RibbonRow, "ZWRC_RIBBONPANELITEM_LIGHT" },
            { TreeViewItemIconType.RibbonPanelSlideOut, "ZWRC_CUIITEM_LIGHT" },
            { TreeViewItemIconType.RibbonSplitButton, "ZWRC_CUIPANEL_LIGHT" },
            { TreeViewItemIconType.RibbonControl, "ZWRC_RIBBONPANELITEM_LIGHT" },
            { TreeViewItemIconType.RibbonDialogBoxLauncher, "ZWRC_RIBBONDIALAUNCH" },
            { TreeViewItemIconType.ToolBars, "ZWRC_CUITOOLBAR1" },
            { TreeViewItemIconType.ToolBarOrFlyout, "ZWRC_CUITOOLBAR2" },
            { TreeViewItemIconType.Menus, "ZWRC_CUIMENU1" },
            { TreeViewItemIconType.MenuOrSubMenu, "ZWRC_CUIMENU2" },
            { TreeViewItemIconType.QuickProperties, "ZWRC_CUIQPROP" },
            { TreeViewItemIconType.RolloverTooltips, "" },
            { TreeViewItemIconType.QuickProperty, "ZWRC_CUIQPROP" },
            { TreeViewItemIconType.RolloverTooltip, "" },
            { TreeViewItemIconType.ShortcutMenus, "ZWRC_CUIQMENU1" },
            { TreeViewItemIconType.ShortcutMenu, "ZWRC_CUIQMENU2" },
            { TreeViewItemIconType.KeyboardShortCuts, "ZWRC_CUISHORTKEY1" },
            { TreeViewItemIconType.ShortcutKeys, "ZWRC_CUISHORTKEY2" },
            { TreeViewItemIconType.ShortcutKey, "ZWRC_CUISHORTKEY3" },
            { TreeViewItemIconType.TemporaryOverrides, "ZWRC_CUISHORTKEY4" },
            { TreeViewItemIconType.TemporaryOverride, "ZWRC_CUISHORTKEY5" },
            { TreeViewItemIconType.DoubleClickActions, "ZWRC_CUIDBCLICK1" },
            { TreeViewItemIconType.DoubleClickAction, "ZWRC_CUIDBCLICK2" },
            { TreeViewItemIconType.DoubleClickActionInvalid, "ZWRC_CUIDBCLICK3" },
            { TreeViewItemIconType.MouseButtons, "ZWRC_CUIMOUSEBTN1" },
            { TreeViewItemIconType.MouseButtonClick, "ZWRC_CUIMOUSEBTN2" },
            { TreeViewItemIconType.LispFiles, "ZWRC_CUILISPFILE1" },
            { TreeViewItemIconType.LispFile, "ZWRC_CUILISPFILE2" },
            { TreeViewItemIconType.Legacy, "" },
            { TreeViewItemIconType.TabletMenus, "" },
            { TreeViewItemIconType.TabletButtons, "" },
            { TreeViewItemIconType.ScreenMenus, "" },
            { TreeViewItemIconType.ImageMenus, "" },
            { TreeViewItemIconType.PartialCUIFiles, "ZWRC_CUIFILE" },
            { TreeViewItemIconType.PartialCUIFile, "ZWRC_ZALDELIX" },
            { TreeViewItemIconType.Command, "ZWRC_CUIITEM_LIGHT" },
            { TreeViewItemIconType.NoIcon, "ZWRC_CUIITEM_LIGHT" },
            { TreeViewItemIconType.DockableWindows, "ZWRC_CUIQPROP" },
            { TreeViewItemIconType.ESWRibbon, "ZWRC_RIBBON_LIGHT" },
            { TreeViewItemIconType.ESWCommandLine, "ZWRC_COMMANDLINES" },
            { TreeViewItemIconType.ESWProperties, "ZWRC_PROPERTIES" },
            { TreeViewItemIconType.ESWQuickCalc, "ZWRC_QUICKCALC_LIGHT"  },
            { TreeViewItemIconType.ESWToolPalettes, "ZWRC_TPALETTE_LIGHT"  },
            { TreeViewItemIconType.ESWDCCenter, "ZWRC_ADCENTER_LIGHT"  },
            { TreeViewItemIconType.ESWLayerPropManager, "ZWRC_LAYERS_LIGHT"  },
            { TreeViewItemIconType.ESWExternalReferences, "ZWRC_XREATT_LIGHT"  },
            { TreeViewItemIconType.ESWVoiceManager, "ZWRC_VOICEMAN_LIGHT"  },
            { TreeViewItemIconType.ESWSheetSetManager, "ZWRC_SHEETSET_MANAGER_PALETTE_LIGHT"  },
            { TreeViewItemIconType.ESWPointCloudManager, "ZWRC_POINTCLOUDMANAGER_LIGHT"  },
            { TreeViewItemIconType.ESWMapCatalogueManager, "ZWRC_GEO_MAPCATALOGUE_LIGHT"  },
            { TreeViewItemIconType.ESWMapContentManager, "ZWRC_GEO_MAPCONTENTS_LIGHT"  },
            { TreeViewItemIconType.ESWParameters, "ZWRC_PARAMETERS_LIGHT"  },
            { TreeViewItemIconType.ESWToolbox, "ZWRC_TOOLBOX_LIGHT"  },
            { TreeViewItemIconType.ESWFind, "ZWRC_TEXTFIND_LIGHT"  },
            { TreeViewItemIconType.ESWSmartSel, "ZWRC_SMARTSELECT_LIGHT"  },
            { TreeViewItemIconType.ESWCount, "ZWRC_COUNT_LIGHT"  },
            { TreeViewItemIconType.ESWSimilarSearch, "ZWRC_SIMILARSEARCH_LIGHT"  },
            { TreeViewItemIconType.ESWInfoPalette, ""  },
            { TreeViewItemIconType.ESWDbConnect, ""  },
            { TreeViewItemIconType.ESWMarkUp, ""  },
            { TreeViewItemIconType.ESWVisualStyleManager, ""  },
            { TreeViewItemIconType.ESWRenderSettings, ""  },
            { TreeViewItemIconType.ESWMaterials, ""  },
            { TreeViewItemIconType.ESWMaterialEditor, ""  },
            { TreeViewItemIconType.ESWDesignFeed, ""  },
            { TreeViewItemIconType.ESWLightList, ""  },
            { TreeViewItemIconType.ESWSunProperties, ""  },
            { TreeViewItemIconType.ESWBlocksPalette, ""  },
            { TreeViewItemIconType.ESWDashboard, ""  },
        };

        /// <summary>
        /// Turns a TreeViewItemIconType into an ImageSource. A non-null value of any other type
        /// keeps the default ZWRC_ZALDELIX image rather than failing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            string imageName = "ZWRC_ZALDELIX";

            if (value is TreeViewItemIconType)
            {
                // The indexer throws when an icon type is missing from iconDic. Example:
                // RolloverTooltip maps to an empty name and falls back to ZWRC_ZALDELIX.
                imageName = string.IsNullOrEmpty(iconDic[(TreeViewItemIconType)value])
                    ? "ZWRC_ZALDELIX"
                    : iconDic[(TreeViewItemIconType)value];
            }


            RibbonUtil.ImageColorTheme imageColorTheme = RibbonUtil.ImageColorTheme.ZERO;
            if (imageName.Contains("_LIGHT"))
            {
                // Replace removes every occurrence of the suffix. Example: RibbonTab gives
                // ZWRC_RIBBONTABITEM_LIGHT, which is looked up as ZWRC_RIBBONTABITEM with the
                // LIGHT theme.
                imageName = imageName.Replace("_LIGHT", "");
                imageColorTheme = RibbonUtil.ImageColorTheme.LIGHT;
            }
            else
            {
                // Names without the suffix, including the ZWRC_ZALDELIX fallback, are looked up with
                // the DARF theme.
                imageColorTheme = RibbonUtil.ImageColorTheme.DARF;
            }
            // Looks the image up in the main CUI file; when there is none, the null-conditional
            // passes a null file name.
            ImageSource imageSource = RibbonUtil.GetImageSource(Document.MainCuiFile, Document.MainCuiFile?.FileName, imageName, false, imageColorTheme, false);
            return imageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Images cannot be turned back into icon types.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Image Conveter for Keyboard shortcut control
    /// </summary>
    internal class ShortcutKeyStatusIconConverter : IValueConverter
    {

        /// <summary>
        /// Static fields are set once, on first use of this class, from whatever main CUI file is
        /// current then; they are not refreshed later.
        /// </summary>
        static ImageSource activeImage = RibbonUtil.GetImageSource(Document.MainCuiFile, Document.MainCuiFile?.FileName, "ZWRC_ACC_ACTIVE", false, RibbonUtil.ImageColorTheme.ZERO, false);
        static ImageSource noactiveImage = RibbonUtil.GetImageSource(Document.MainCuiFile, Document.MainCuiFile?.FileName, "ZWRC_ACC_NOTACTIVE", false, RibbonUtil.ImageColorTheme.ZERO, false);
        static ImageSource notAssignedImage = RibbonUtil.GetImageSource(Document.MainCuiFile, Document.MainCuiFile?.FileName, "ZWRC_ACC_NOTSIGNED", false, RibbonUtil.ImageColorTheme.ZERO, false);


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // A status outside the three listed cases yields null, so no image is shown.
            switch ((ShortcutKeyListControl.Status)value)
            {
                case ShortcutKeyListControl.Status.Active:
                    return activeImage;
                case ShortcutKeyListControl.Status.Inactive:
                    return noactiveImage;
                case ShortcutKeyListControl.Status.Unassigned:
                    return notAssignedImage;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
