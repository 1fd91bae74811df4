/*
 * Lists a customization file's quick access toolbars as one tree node, with one QATToolbarTVItem
 * child for each toolbar and its ribbon items. Loading is lazy: while LazyLoad is set and toolbars
 * exist, only a placeholder child is created. Toolbar nodes dropped here are cloned into the menu
 * group's toolbar collection, and reordering is handed to reOrderingItems. Customize workspace
 * mode first forces the full load and then passes enter and exit on to every toolbar node.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Interop;
using EvnoTec.ZaldeLix.Interop.Common;

namespace EvnoTec.ZaldeLix.Customization
{
    ////<summary>
    ////UI for multiple toolbar item
    ////</summary>
    internal class QATToolbarsTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Accepts toolbar nodes only as children.
        /// </summary>
        public static new DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(QATToolbarTVItem), AllowedDropLocation.Child),
        };

        public QuickAccessToolbarCollection QuickAccessToolbars
        {
            get
            {
                return Tag as QuickAccessToolbarCollection;
            }
        }

        public QATToolbarsTVItem(QuickAccessToolbarCollection qatbs, CustomizationSection custSection )
            :base(custSection, qatbs, TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbars, "ID_INFO4001", true)
        {
            LazyLoad = true;
        }
        
        internal override void initChildItems()
        {
            if (QuickAccessToolbars == null)
            {
                return;
            }

            // With toolbars present and LazyLoad set, only a placeholder is added so the node can
            // be expanded. With zero toolbars, the loop below adds nothing.
            if (LazyLoad && QuickAccessToolbars.Count>0)
            {
                createPlaceholderItem();
            }
            else
            {
                foreach (QuickAccessToolbar qatb in QuickAccessToolbars)
                {
                    // A toolbar with a missing or empty name gets a generated one before its node
                    // reads the name as header.
                    if (qatb.Name == null || qatb.Name.Length<1)
                    {
                        qatb.GenerateUniqueName();
                    }
                    QATToolbarTVItem item = new QATToolbarTVItem(qatb, CUIFile);
                    // Falls back first to the node's Name and then to the literal "Default", so no
                    // header is left empty.
                    if (item.Header.ToString().Length == 0)
                        item.Header = item.Name;
                    if (item.Header.ToString().Length == 0)
                    {
                        item.Header = "Default";
                    }
                    Items.Add(item);
                    // Each toolbar node builds its ribbon item children immediately instead of
                    // waiting until it is expanded.
                    item.initChildItems();
                }
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            QATToolbarTVItem tvItem = sourceItem as QATToolbarTVItem;
            CustomizationElement MIResult = null;
            // Hovering over this container itself gives no insertion toolbar, and the placement is
            // left to Clone.
            QuickAccessToolbar childInsertion = (mouseOverTVItem != this ? CUITVItem.getInsertionItemTag(mouseOverTVItem, MultiSelectTreeView.TVItemOverMode.Middle != overMode) as QuickAccessToolbar : null);

            if (tvItem != null)
            {
                QuickAccessToolbar mi = tvItem.Tag as QuickAccessToolbar;
                // Only toolbar nodes are cloned, and any other source returns null.
                MIResult = CUIFile.MenuGroup.QuickAccessToolbars.Clone(mi, childInsertion, ref cAction);

            }

            return MIResult;
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return reOrderingItems(QuickAccessToolbars, draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0007", new RoutedEventHandler(commandNewQATToolbar));
            // Paste is enabled only when something pasteable is copied and editing is allowed.
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), IsPasteAllowed() && IsEditEnable);
        }

        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            // The load is forced so that Items holds toolbar nodes rather than the placeholder
            // before the loop casts each one.
            if (LazyLoad)
            {
                loadSubTVItems();
            }
            foreach (QATToolbarTVItem item in Items)
            {
                item.EnterCustomizeWorkspaceMode(ws);
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {
            // Exit does not reload anything and only lets each toolbar node restore its hidden
            // children.
            foreach (QATToolbarTVItem item in Items)
            {
                item.ExitCustomizeWorkspaceMode();
            }
        }
    }
}
