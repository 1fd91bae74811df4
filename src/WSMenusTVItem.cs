/*
 * Tree node listing a workspace's pop-up menus from the WorkspacePopMenuCollection in its Tag.
 * When building children, hidden entries are skipped and each remaining entry is resolved against
 * the customization section of its menu group. Both resolved and unresolved entries become
 * WSMenuTVItem children, but with different labels. Dropped menu nodes create workspace entries
 * through the section's CreateWSPop. Reordering writes back to the collection after the owning
 * workspace is marked modified.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows;
using System.Windows.Controls;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// an entry of <PopMenu > under <Workspace> to be shown in the tree view
    /// </summary>
    /// 
    internal class WSMenusTVItem : CUIContainerTVItem
    {
        internal WorkspacePopMenuCollection WorkspacePopMenus
        {
            get
            {
                return Tag as WorkspacePopMenuCollection;
            }
        }

        protected override bool EnableContextMenu
        {
            get
            {
                if (false == MainWindow.Instance?.IsCustomizingWorkspace)
                {
                    return false;
                }
                return true;
            }
        }

        #region create and init

        public WSMenusTVItem(WorkspacePopMenuCollection wsPopMenus, CustomizationSection custSection)
            :base(custSection, wsPopMenus, TreeViewItemType.Menus, TreeViewItemIconType.Menus, "ID_INFO3540", true)
        {}

        #endregion

        #region OnReordering event

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // fire modified event then wks will get saved
            WorkspacePopMenus.Owner?.FireModifiedEvent();
            return reOrderingItems(WorkspacePopMenus, draggedElements, mouseOverTVItem, insertAfter);
        }

        #endregion

        #region populate tree view item

        internal override void initChildItems()
        {
            if (WorkspacePopMenus == null)
            {
                return;
            }

            // Counts only unresolved entries. For example, with two unresolved menus among several
            // resolved ones, the unresolved labels are numbered 1 and 2.
            int idx = 0;
            foreach (WorkspacePopMenu workspacePopMenu in WorkspacePopMenus)
            {
                // Display 0 is the hidden state that WSMenuTVItem.removeFromWS sets.
                if (workspacePopMenu != null && workspacePopMenu.Display != 0)
                {
                    PopMenu resFile = null;
                    CustomizationSection mgs = getCustSectionByGroupName(workspacePopMenu.MenuGroup);

                    if (mgs != null)
                    {
                        resFile = mgs.getPopMenu(workspacePopMenu.PopMenuID);
                    }
 
                    // Covers both a group with no loaded section and a section that lacks the menu
                    // id.
                    if (resFile == null)
                    {
                        //In case this element cannot be found, we simply show it by a default name and its index
                        WSMenuTVItem menuTVI = new WSMenuTVItem(workspacePopMenu, CUIFile);
                        this.Items.Add(menuTVI);
                        string title = LocalResources.GetString("ID_WSNode1") + " " + (++idx).ToString();
                        menuTVI.Header = string.Format(LocalResources.GetString("ID_WSNODE_GROUP"), title, workspacePopMenu.MenuGroup);
                    }
                    else
                    {
                        //元素名前面的元素别名
                        if (resFile.PopAlias != null)
                        {
                            WSMenuTVItem popMenuTVI = new WSMenuTVItem(workspacePopMenu, CUIFile);
                            this.Items.Add(popMenuTVI);
                            // Ampersands are removed from the name first. UpdateLabel then formats
                            // this Header and may append the group.
                            popMenuTVI.Header = resFile.Name.Replace("&", "");
                            popMenuTVI.UpdateLabel();                        
                        }
                    }
                }
            }
        }

        #endregion

        #region handle drag and drop

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Two kinds of source are handled. A workspace menu node is re-resolved in its own
            // section by PopMenuID, while a plain menu node supplies its PopMenu directly. Both
            // target the workspace held by this node's parent.
            MenuTVItem po = sourceItem as MenuTVItem;
            WSMenuTVItem wsPop = sourceItem as WSMenuTVItem;

            Workspace wks = Parent?.Tag as Workspace;
            if(wsPop != null)
            {
                WorkspacePopMenu wsPopMenu = wsPop.WorkspacePopMenu;
                PopMenu menu = sourceItem.CUIFile.getPopMenu(wsPopMenu.PopMenuID);

                if (menu != null)
                {
                    // Only this branch returns the created element; the menu-node branch below
                    // always ends by returning null.
                    return CUIFile.CreateWSPop(wks, menu, sourceItem.CUIFile.MenuGroupName);
                }
            }
            if (po != null)
            {      
                PopMenu menu = po.PopMenu;
                if (menu != null)
                {
                    var wspop = CUIFile.CreateWSPop(wks, menu, sourceItem.CUIFile.MenuGroupName);

                    // A null result leads to a lookup of the existing workspace entry by the
                    // menu's parent name. Any entry found is shown again by setting Display to 1.
                    if(wspop == null)
                    {
                        wspop = CUIFile.FindWSPop(wks,  menu, menu.Parent.Name);
                    }
                    if (wspop != null)
                    {
                        wspop.Display = 1; // workspace only enabled
                    }
                }
            }
            return null;
        }
   
        #endregion

        #region context menu

        /// <summary>
        /// Both workspace menu nodes and plain menu nodes may be dropped into this container.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get;  private set; } = {
            new DropPermissionInfo(typeof(WSMenuTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Child)};

        #endregion
    }
}
