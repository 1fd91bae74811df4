/*
 * Wraps a ribbon fold panel as a tree item whose children are limited to buttons, command buttons,
 * split buttons, toggle buttons and data-bound drop-downs. Child tree items are built from the
 * panel's model items through the shared container factory. Each edit (clone, command drop,
 * reorder, remove) changes the model list, the tree's Items, or both, and most then mark the panel
 * modified. Controls that are dropped or cloned in have their button style reset to the default.
 * Drag checks combine the base rules with fold-panel limits on commands and on items dragged from
 * row panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Win = System.Windows;
using ZcUtil;


namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonFoldPanelTVItem : RibbonContainerTVItem
    {
        #region properties

        /// <summary>
        /// Null when the tag is not a fold panel.
        /// </summary>
        internal RibbonFoldPanel FoldPanel
        {
            get
            {
                return Tag as RibbonFoldPanel;
            }
        }
        #endregion
        #region Constructors

        public RibbonFoldPanelTVItem(RibbonFoldPanel ribbonFoldPanel,
            CustomizationSection custSection)
            : base(custSection, ribbonFoldPanel,
                TreeViewItemType.RibbonFoldPanel, TreeViewItemIconType.RibbonSubPanel,
                    null, false)
        {
        }

        #endregion

        #region initialization
        internal override void initChildItems()
        {
            // A panel with no item list gets no children. Null entries are skipped, and so are
            // items the factory declines, such as those hidden in the editor or of an unknown
            // type. Tree indices can therefore differ from model indices.
            if (FoldPanel.Items == null)
                return;

            foreach (RibbonItem item in FoldPanel.Items)
            {
                if (item != null)
                {
                    RibbonContainerTVItem childTreeViewItem =
                        RibbonItemContainerTVItem.Create(CUIFile, item);
                    
                    if (childTreeViewItem != null)
                    {
                        // Each child's own subtree is built before it is added.
                        childTreeViewItem.initChildItems();
                        Items.Add(childTreeViewItem);
                    }
                }
            }
        }
        #endregion

        #region drag/drop handling

        /// <summary>
        /// A non-empty command list is accepted here with the initial effects. Anything else goes
        /// through the base checks and then the row-panel rule below.
        /// </summary>
        internal override void TVItemDragOver(Win.DragEventArgs e, Win.DragDropEffects initialEffects) 
        {
            CommandList commands = (CommandList)e.Data.GetData(typeof(CommandList));
            if (commands != null && commands.Count > 0)
            {
                e.Effects = initialEffects;
            }
            else
            {
                base.TVItemDragOver(e, initialEffects);

                // override behavior for panelsource
                if (e.Effects != Win.DragDropEffects.None)
                {
                    MultiSelectTreeView.DragDropTVItems droppedData = e.Data.GetData(typeof(MultiSelectTreeView.DragDropTVItems)) as MultiSelectTreeView.DragDropTVItems;
                    // Items whose PointOfDrag is exactly a row panel item are refused unless this
                    // fold panel sits under a panel source item.
                    if (droppedData != null
                    && droppedData.PointOfDrag.GetType() == typeof(RibbonRowPanelTVItem)
                    && !(Parent is RibbonPanelSourceTVItem))
                    {
                        e.Effects = Win.DragDropEffects.None;
                    }
                }
            }
        } // TVItemDragOver

        protected override bool IsChildAcceptableByParent(CUITVItem childItem)
        {
            return IsValidChildType(childItem);
        }

        /// <summary>
        /// Null or any other type yields false. This list matches the DropPermissionInfos table
        /// below.
        /// </summary>
        public static bool IsValidChildType(CUITVItem childItem)
        {
            if (childItem is RibbonButtonTVItem
            || childItem is RibbonCommandButtonTVItem
            || childItem is RibbonSplitButtonTVItem
            || childItem is RibbonDataBoundDropDownTVItem
            || childItem is RibbonToggleButtonTVItem)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The drag stays allowed only if three things hold: the base allowed it, this type's entry
        /// in the command-list permission table has a location other than None, and at least one
        /// non-null command is a menu macro. A missing entry, a None location, or a list without
        /// macros all end in None. Only the first entry for this type is examined.
        /// </summary>
        internal override void OnCommandListDragOver(CommandList commandList, ref Win.DragDropEffects effect)
        {
            base.OnCommandListDragOver(commandList, ref effect);

            if (effect == Win.DragDropEffects.None)
                return;

            Type myType = GetType();
            DropPermissionInfo[] infos = CommandListDropPermissionInfos;

            foreach (DropPermissionInfo info in infos)
            {
                if (info.TreeViewItemType == myType &&
                    info.DropLocation != AllowedDropLocation.None)
                {
                    // drop location is valid only if the commands contain a menu macro
                    foreach (CommandListItem item in commandList)
                    {
                        if (item != null && item.IsMenuMacro)
                        {
                            return;
                        }
                    }
                    break;
                }
            }
            effect = Win.DragDropEffects.None;
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem,
            CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction)
        {
            // In Middle mode the drop anchors on the last child, so the new item follows the
            // existing ones. In other modes the hovered item is the anchor.
            CUITVItem ret = CommandListDrop(CUIFile, this.Tag as RibbonItem, this,
                commandListItem, (MultiSelectTreeView.TVItemOverMode.Middle == overMode) ? getLastItem(this) : mouseOverTVItem, overMode, macroCloneAction);

            return ret;
        }

        /// <summary>
        /// Returns null when the command is a toolbar control or a ribbon control of an unsupported
        /// type. Otherwise it delegates to the row's drop logic and then resets the button style of
        /// whatever button kind came back. A null from the row logic passes through unchanged.
        /// </summary>
        internal static CUITVItem CommandListDrop(CustomizationSection custSection, 
            RibbonItem ribbonElement, 
            CUITVItem parentItem, 
            CommandListItem commandListItem,
            CUITVItem mouseOverTVItem, 
            MultiSelectTreeView.TVItemOverMode overMode, 
            MacroCloneAction macroCloneAction)
        {
            if ((commandListItem.IsRibbonControl && !IsValidRibbonControlType(commandListItem.Uid)) || commandListItem.IsToolbarControl)
            {
                return null;
            }
            CUITVItem ret = RibbonRowTVItem.CommandListDrop(custSection, ribbonElement, parentItem, commandListItem, mouseOverTVItem, overMode,
                                 macroCloneAction);

            if (ret is RibbonButtonTVItem)
            {
                RibbonButtonTVItem button = ret as RibbonButtonTVItem;
                if (button.Button != null)
                {
                    button.Button.ButtonStyle = RibbonButtonStyle.Default;
                }
            }
            else if (ret is RibbonCommandButtonTVItem)
            {
                RibbonCommandButtonTVItem button = ret as RibbonCommandButtonTVItem;
                if (button.Button != null)
                {
                    button.Button.ButtonStyle = RibbonButtonStyle.Default;
                }
            }
            else if (ret is RibbonToggleButtonTVItem)
            {
                RibbonToggleButtonTVItem button = ret as RibbonToggleButtonTVItem;
                if (button.Button != null)
                {
                    button.Button.ButtonStyle = RibbonButtonStyle.Default;
                }
            }
            else if (ret is RibbonSplitButtonTVItem)
            {
                RibbonSplitButtonTVItem button = ret as RibbonSplitButtonTVItem;
                if (button.SplitButton != null)
                {
                    button.SplitButton.ButtonStyle = RibbonButtonStyle.Default;
                }
            }
            else if (ret is RibbonDataBoundDropDownTVItem)
            {
                RibbonDataBoundDropDownTVItem button = ret as RibbonDataBoundDropDownTVItem;
                if (button.DataBoundDropDown != null)
                {
                    button.DataBoundDropDown.ButtonStyle = RibbonButtonStyle.Default;
                }
            }

            return ret;
        } // CommandListDrop

        private static bool IsValidRibbonControlType(string uid)
        {
            EvnoTec.Windows.RibbonItem ribbonControl = EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.
                                                            GetRibbonControl(uid, false);
            if (ribbonControl == null)
            {
                return false;
            }
            // Uses is-checks, so subclasses of these four control types also pass, unlike the
            // exact-type check in the dialog-box launcher. An id with no registered control is
            // rejected.
            return ((((object)ribbonControl) is EvnoTec.Windows.RibbonToggleButton) || (((object)ribbonControl) is EvnoTec.Windows.RibbonButton) 
                || (((object)ribbonControl) is EvnoTec.Windows.RibbonSplitButton) || (((object)ribbonControl) is EvnoTec.ZaldeLix.Ribbon.RibbonDataBoundDropDown));   
        }
        /// <summary>
        /// Copies another container item into this panel and returns the new model element, or null
        /// when the source is not a container item.
        /// </summary>
        internal override object OnCloneItem(CUITVItem sourceItem,
            CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode,
            ref MacroCloneAction mAction,
            ref ContainerCloneAction cAction)
        {
            RibbonContainerTVItem sourceTVItem = sourceItem as RibbonContainerTVItem;
            if (sourceTVItem == null)
            {
                return null;
            }

            // The true argument lets a non-public parameterless constructor be used, so the clone
            // has the same concrete type as the source.
            RibbonItem cloneRibbonElement = (RibbonItem)Activator.CreateInstance(sourceTVItem.Item.GetType(), true);

            // set the parent of cloneRibbonElement before copying
            cloneRibbonElement.Parent = CUIFile.MenuGroup;
            cloneRibbonElement.CopyFrom(sourceTVItem.Item);

            RibbonItemContainerTVItem overPanelItem = mouseOverTVItem as RibbonItemContainerTVItem;
            int cloneItemIndex = -1, overItemIndex = -1;
            // Both indices stay -1 unless the hovered item is a container item with a model
            // element. The model index and the tree index are looked up separately because hidden
            // model items have no tree item.
            if (overPanelItem != null && overPanelItem.Item != null)
            {
                cloneItemIndex = FoldPanel.Items.IndexOf(overPanelItem.Item);
                overItemIndex = this.Items.IndexOf(mouseOverTVItem);
            }

            if (overPanelItem != null && overPanelItem.Item != null)
            {
                cloneItemIndex = FoldPanel.Items.IndexOf(overPanelItem.Item);
                overItemIndex = this.Items.IndexOf(mouseOverTVItem);
            }

            RibbonContainerTVItem cloneTVItem = RibbonItemContainerTVItem.Create(CUIFile, cloneRibbonElement);

            // Only model types that expose a ButtonStyle property are reset to the default style;
            // others keep the copied style.
            System.Reflection.PropertyInfo propertyInfo = cloneRibbonElement.GetType().GetProperty("ButtonStyle");
            if (null != propertyInfo)
            {
                propertyInfo.SetValue(cloneRibbonElement, RibbonButtonStyle.Default, null);
            }

            // Both lists are appended to in Middle mode or when either index is missing. Before
            // inserts at the hovered positions and After at the next ones. For example, with the
            // hovered item at model index 2 and tree index 1, After places the clone at 3 and 2.
            if (MultiSelectTreeView.TVItemOverMode.Middle == overMode || -1 == cloneItemIndex || -1 == overItemIndex)
            {
                FoldPanel.Items.Add(cloneRibbonElement);
                Items.Add(cloneTVItem);
            }
            else if (MultiSelectTreeView.TVItemOverMode.Before == overMode)
            {
                FoldPanel.Items.Insert(cloneItemIndex, cloneRibbonElement);
                Items.Insert(overItemIndex, cloneTVItem);
            }
            else
            {
                FoldPanel.Items.Insert(cloneItemIndex + 1, cloneRibbonElement);
                Items.Insert(overItemIndex + 1, cloneTVItem);
            }

            FoldPanel.SetIsModified();
            return (object)cloneRibbonElement;
        } // OnCloneItem

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements,
            CUITVItem mouseOverTVItem,
            bool insertAfter)
        {
            // When hovering over a sibling fold panel, the parent handles the reorder. Otherwise
            // the panel's own model list is reordered and the children are rebuilt from it, so the
            // returned Items reflect the new order.
            if (mouseOverTVItem.GetType() == GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            ReOrderingNodes(FoldPanel.Items, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            FoldPanel.SetIsModified();
            return Items;
        }
        #endregion drag/drop handling

        #region Context Menu
        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            // Remove is enabled only while editing is enabled.
            addContextMenuItem(cm, "ID_CUI3404", commandRemove, IsEditEnable);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true, false);
        }
        #endregion   
        /// <summary>
        /// When the copied data is empty or all null, only the edit check remains. A copied command
        /// passes only if it is a menu macro. Any other copied object must be one of the valid
        /// child tree item types, and a single failure blocks the paste.
        /// </summary>
        internal override bool IsPasteAllowed()
        {
            bool allowed = true;
            foreach (object copiedData in MainWindow.Instance.CopiedItems)
            {
                if (copiedData != null)
                {
                    CommandListItem cmd = copiedData as CommandListItem;
                    if (cmd != null)
                    {
                        // menu macro has already been filtered.
                        if (cmd.IsMenuMacro)
                        {
                            continue;
                        }
                        allowed = false;
                        break;
                    }

                    // An object that is not a tree item becomes null here and fails the type
                    // check.
                    if (!IsValidChildType(copiedData as CUITVItem))
                    {
                        allowed = false;
                        break;
                    }
                }
            }
            return allowed && IsEditEnable;
        }

        #region object model implementation
        /// <summary>
        /// The panel is removed from the model list only when the parent is a row. The method
        /// reports success in every case.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            RibbonRowTVItem row = Parent as RibbonRowTVItem;
            if (row != null && FoldPanel != null)
            {
                row.Row.Items.Remove(FoldPanel);
            }

            return true;
        }
        /// <summary>
        /// The five button-like tree item types may be dropped into a fold panel as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos
        {
            get;
            private set;
        } = new DropPermissionInfo[]{
            new DropPermissionInfo(typeof(RibbonButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonCommandButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonSplitButtonTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonDataBoundDropDownTVItem), AllowedDropLocation.Child),
            new DropPermissionInfo(typeof(RibbonToggleButtonTVItem), AllowedDropLocation.Child),
        };
        #endregion
    }
}
