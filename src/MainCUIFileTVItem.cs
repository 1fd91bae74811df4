/*
 * Root node of a customization file in the tree, labelled with the file's menu group name. The
 * tree view fills its children (workspaces, quick access toolbars, ribbon, toolbars, menus and the
 * other element groups, then the partial files). In workspace customizing mode it passes the
 * workspace on to the children that show workspace check boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Represents the main CUI file in the Customize CUI tree view
    /// </summary>
    public class MainCUIFileTVItem : CUIContainerTVItem
    {
        #region Constructors

        /// <summary>
        /// The tag holds the customization section, as for partial and unresolved file nodes.
        /// </summary>
        public MainCUIFileTVItem(CustomizationSection custSection)
            : this(custSection, TreeViewItemType.Unknown, TreeViewItemIconType.ZaldeLix)
        {
        }

        /// <summary>
        /// Lets the partial file node pass its own item and icon type; the label is the menu group
        /// name in both cases.
        /// </summary>
        protected MainCUIFileTVItem(CustomizationSection custSection, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType)
            : base(custSection, custSection, treeViewItemType, iconType, custSection?.MenuGroupName, false)
        {
        }

        #endregion

        #region Methods

        internal override void UpdateLabel()
        {
            if (CUIFile != null)
            {
                Header = CUIFile.MenuGroupName;
            }
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0020", new RoutedEventHandler(commandNewMenu));
            addEditContextMenuItem(cm, "ID_MENU0017", new RoutedEventHandler(commandNewToolbar));
            addEditContextMenuItem(cm, "ID_MENU0022", new RoutedEventHandler(commandNewShortcutMenu));
            addContextMenuItemSeparator(cm);
            addContextMenuItem(cm, "ID_CUI3403", new RoutedEventHandler(commandRename), IsEditEnable);
            addContextMenuFindReplace(cm);
        }

        /// <summary>
        /// A name counts as taken when it is the menu group name of another loaded file.
        /// </summary>
        protected override bool brotherExist(string name)
        {
            CustomizationSection section = getCustSectionByGroupName(name);
            return section != null && section != CUIFile;
        }

        /// <summary>
        /// Renames the menu group; its name-changed event updates the documents and the command
        /// list categories.
        /// </summary>
        protected override void setNewName(string name)
        {
            if (CUIFile != null)
            {
                CUIFile.MenuGroupName = name;
            }
        }

        #endregion

        #region Customize workspace mode

        /// <summary>
        /// Quick access toolbars, ribbon tabs, toolbars and menus, the partial files' too, show
        /// whether the workspace holds them; the toolbar and menu group nodes show a check box of
        /// their own.
        /// </summary>
        public void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            foreach (object item in Items)
            {
                if (item is QATToolbarsTVItem)
                {
                    (item as QATToolbarsTVItem).EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is RootRibbonTVItem)
                {
                    (item as RootRibbonTVItem).EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is ToolbarsTVItem)
                {
                    ToolbarsTVItem toolbarsTVItem = item as ToolbarsTVItem;
                    toolbarsTVItem.CheckBoxVisibility = Visibility.Visible;
                    toolbarsTVItem.EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is MenusTVItem)
                {
                    MenusTVItem menusTVItem = item as MenusTVItem;
                    menusTVItem.CheckBoxVisibility = Visibility.Visible;
                    menusTVItem.EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is PartialCUIFilesTVItem)
                {
                    foreach (object partial in (item as PartialCUIFilesTVItem).Items)
                        (partial as MainCUIFileTVItem)?.EnterCustomizeWorkspaceMode(workspace);
                }
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {
            foreach (object item in Items)
            {
                if (item is QATToolbarsTVItem)
                {
                    (item as QATToolbarsTVItem).ExitCustomizeWorkspaceMode();
                }
                else if (item is RootRibbonTVItem)
                {
                    (item as RootRibbonTVItem).ExitCustomizeWorkspaceMode();
                }
                else if (item is ToolbarsTVItem)
                {
                    ToolbarsTVItem toolbarsTVItem = item as ToolbarsTVItem;
                    toolbarsTVItem.CheckBoxVisibility = Visibility.Collapsed;
                    toolbarsTVItem.ExitCustomizeWorkspaceMode();
                }
                else if (item is MenusTVItem)
                {
                    MenusTVItem menusTVItem = item as MenusTVItem;
                    menusTVItem.CheckBoxVisibility = Visibility.Collapsed;
                    menusTVItem.ExitCustomizeWorkspaceMode();
                }
                else if (item is PartialCUIFilesTVItem)
                {
                    foreach (object partial in (item as PartialCUIFilesTVItem).Items)
                        (partial as MainCUIFileTVItem)?.ExitCustomizeWorkspaceMode();
                }
            }
        }

        #endregion
    }
}
