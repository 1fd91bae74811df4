/*
 * Tree node for a workspace's dockable-window collection. Its children are one
 * WSDockableWindowTVItem per window, and the collection is filled from the registry each time the
 * children are built.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <DockableWindows> under <Workspace> to be shown in the tree view
    /// </summary>
    internal class WSDockableWindowsTVItem : CUIContainerTVItem
    {
        internal WorkspaceDockableWindowCollection WorkspaceDockableWindows
        {
            get
            {
                return Tag as WorkspaceDockableWindowCollection;
            }
        }

        protected override bool EnableContextMenu
        {
            get
            {
                // When MainWindow.Instance is null, comparing null with false gives false, so the
                // menu stays enabled. It is disabled only when a main window exists and is not
                // customizing a workspace.
                if (false == MainWindow.Instance?.IsCustomizingWorkspace)
                {
                    return false;
                }
                return true;
            }
        }

        #region create and init

        public WSDockableWindowsTVItem(WorkspaceDockableWindowCollection dockableWindows, CustomizationSection custSection)
            :base(custSection, dockableWindows, TreeViewItemType.Unknown, TreeViewItemIconType.DockableWindows, "ID_WSNode4", true)
        {
        }

        #endregion

        #region load sub items

        internal override void initChildItems()
        {
            if (WorkspaceDockableWindows == null)
            {
                return;
            }

            // Workspace don't have DW files, directly populate from Registry
            WorkspaceDockableWindows.PopulateFromRegistry();

            foreach (WorkspaceDockableWindow wsFile in WorkspaceDockableWindows)
            {
                WSDockableWindowTVItem wsFileTvi = new WSDockableWindowTVItem(wsFile, CUIFile);
                this.Items.Add(wsFileTvi);
            }
        }

        #endregion
    }
}
