/*
 * The "workspace contents" pane of the main window's Workspaces tab: the tree of what one
 * workspace shows (its quick access toolbar, toolbars, menus, dockable windows and ribbon tabs)
 * and a read-only preview of the toolbar selected in that tree.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Shows the contents of the workspace selected, or being customized, in the customize tree.
    /// </summary>
    public partial class WorkspaceTreeViewControl : UserControl
    {
        /// <summary>
        /// The customize tree's node of the workspace shown, or null.
        /// </summary>
        private WorkspaceTVItem mWorkspaceTVItem;

        internal MultiSelectTreeView TreeView
        {
            get
            {
                return this.multiSelectTreeView;
            }
        }

        public WorkspaceTreeViewControl()
        {
            InitializeComponent();
            // A click in the tree raises only SelectedItemChanged; a selection made by code calls
            // handleTreeViewItemSelected through the tree itself.
            this.multiSelectTreeView.SelectedItemChanged += treeViewSelectedItemChanged;
        }

        /// <summary>
        /// Rebuilds the tree from the workspace of the given node and hides the preview; a null
        /// node or workspace leaves the tree empty. The elements in newWSObjList (those just added
        /// to the workspace) are selected where the tree shows them, with their parents expanded.
        /// </summary>
        internal void reinitWorkspaceTreeView(WorkspaceTVItem workspaceTVItem, ArrayList newWSObjList)
        {
            mWorkspaceTVItem = workspaceTVItem;
            this.toolbarPreview.Visibility = Visibility.Collapsed;
            this.multiSelectTreeView.Clear();

            Workspace workspace = workspaceTVItem?.Workspace;
            if (workspace == null)
            {
                return;
            }
            this.multiSelectTreeView.init(workspaceTVItem.CUIFile, MultiSelectTreeView.TreeViewMode.Workspace, workspace);

            if (newWSObjList == null)
            {
                return;
            }
            ArrayList newItems = new ArrayList();
            foreach (object element in newWSObjList)
            {
                // A hidden element (Display 0) has no node and is skipped.
                CUITVItem item = this.multiSelectTreeView.FindTreeViewItemByTag(element);
                if (item == null || newItems.Contains(item))
                {
                    continue;
                }
                for (CUITVItem parent = item.Parent; parent != null; parent = parent.Parent)
                {
                    parent.IsExpanded = true;
                }
                newItems.Add(item);
            }
            if (newItems.Count > 0)
            {
                this.multiSelectTreeView.SelectItems(newItems);
            }
        }

        /// <summary>
        /// With true, rebuilds the shown workspace's contents from the files loaded now, so that
        /// the elements of a partial file opened meanwhile resolve in the tree; false leaves the
        /// tree as it is.
        /// </summary>
        internal void SetWSTree2CUIXMode(bool cuixMode)
        {
            if (cuixMode && mWorkspaceTVItem != null)
            {
                reinitWorkspaceTreeView(mWorkspaceTVItem, null);
            }
        }

        /// <summary>
        /// Shows the toolbar of the selected workspace toolbar node in the preview; any other
        /// selection, or a toolbar that no loaded file has, hides the preview.
        /// </summary>
        internal void handleTreeViewItemSelected()
        {
            WSToolbarTVItem tvItem = this.multiSelectTreeView.SelectedItem as WSToolbarTVItem;
            WorkspaceToolbar wsToolbar = tvItem?.WorkspaceToolbar;
            Toolbar toolbar = wsToolbar == null ? null : tvItem.getCustSectionByGroupName(wsToolbar.MenuGroup)?.getToolbar(wsToolbar.ToolbarId);
            if (toolbar == null)
            {
                this.toolbarPreview.Visibility = Visibility.Collapsed;
                return;
            }
            this.toolbarPreview.Visibility = Visibility.Visible;
            this.toolbarPreview.Toolbar = toolbar;
            this.toolbarPreview.UpdatePreview();
        }

        private void treeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // While the tree selects by code, handleTreeViewItemSelected follows anyway.
            if (!this.multiSelectTreeView.InvalidSelectedItemChanged)
            {
                handleTreeViewItemSelected();
            }
        }
    }
}
