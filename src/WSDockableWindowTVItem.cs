/*
 * Tree node for a dockable window inside a workspace. It has no context menu and picks its icon
 * from the window's command name. Label updates are passed on by marking the owning workspace as
 * modified.
 */
using EvnoTec.ZaldeLix.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class WSDockableWindowTVItem : CUITVItem
    {
        #region Constructor Rules
        /// <summary>
        /// Dockable window nodes offer no context menu.
        /// </summary>
        protected override bool EnableContextMenu
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The constructor of WSDockableWindowTVItem
        /// </summary>
        /// <param name="workspaceDockableWindow"></param>
        /// <param name="custSection"></param>
        public WSDockableWindowTVItem(WorkspaceDockableWindow workspaceDockableWindow, CustomizationSection custSection)
            : base(custSection, workspaceDockableWindow, TreeViewItemType.Unknown, TreeViewItemIconType.ZaldeLix, workspaceDockableWindow?.Name, false)
        {
            // The base is first given the ZaldeLix icon, which is then replaced by the icon chosen
            // from the command name. Unknown or null names keep ZaldeLix.
            this.IconType = getImageTypeByCommandName(workspaceDockableWindow?.CommandName);
        }



        #endregion

        /// <summary>
        /// Expects the node to sit two levels below its workspace node. Instead of changing its own
        /// label, it fires the grandparent workspace's modified event; nothing happens if that tag
        /// is not a Workspace.
        /// </summary>
        internal override void UpdateLabel()
        {
            var tag = this.Parent.Parent.Tag as Workspace;
            tag?.FireModifiedEvent();
        }

        private TreeViewItemIconType getImageTypeByCommandName(string commandName)
        {
            // Matching is exact and case-sensitive. "RIBBON" and "_RIBBON" both give ESWRibbon,
            // and "QuickCalc" must use that mixed case; "ribbon" or null falls to the default
            // ZaldeLix icon.
            switch (commandName)
            {
                case "RIBBON":
                case "_RIBBON":
                    return TreeViewItemIconType.ESWRibbon;
                case "COMMANDLINE":
                    return TreeViewItemIconType.ESWCommandLine;
                case "PROPERTIES":
                    return TreeViewItemIconType.ESWProperties;
                case "QuickCalc":
                    return TreeViewItemIconType.ESWQuickCalc;
                case "TOOLPALETTES":
                    return TreeViewItemIconType.ESWToolPalettes;
                case "ADCENTER":
                    return TreeViewItemIconType.ESWDCCenter;
                case "LAYER":
                    return TreeViewItemIconType.ESWLayerPropManager;
                case "XREFPANEL":
                    return TreeViewItemIconType.ESWExternalReferences;
                case "VOICEMANPANEL":
                    return TreeViewItemIconType.ESWVoiceManager;
                case "SHEETSETPANEL":
                    return TreeViewItemIconType.ESWSheetSetManager;
                case "POINTCLOUDPANEL":
                    return TreeViewItemIconType.ESWPointCloudManager;
                case "MAPCATALOGUE":
                    return TreeViewItemIconType.ESWMapCatalogueManager;
                case "MAPCONTENTS":
                    return TreeViewItemIconType.ESWMapContentManager;
                case "PARAMETERSPANEL":
                    return TreeViewItemIconType.ESWParameters;
                case "FINDPANEL":
                    return TreeViewItemIconType.ESWFind;
                case "SMARTSELPANEL":
                    return TreeViewItemIconType.ESWSmartSel;
                case "OBJCOUNT":
                    return TreeViewItemIconType.ESWCount;
                case "SIMILARSEARCH":
                    return TreeViewItemIconType.ESWSimilarSearch;
                case "TOOLBOX":
                    return TreeViewItemIconType.ESWToolbox;
                default:
                    return TreeViewItemIconType.ZaldeLix;
            }
        }
    }
}
