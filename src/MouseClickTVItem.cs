/*
 * One click variant of the mouse buttons, whose Tag is a ButtonGroup. Its children are the group's
 * buttons. The static helpers carry out command drops and button clones for this node and for the
 * tablet's click node: a drop on the middle of a button assigns the command to it, any other drop
 * adds a button.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class MouseClickTVItem : CUIContainerTVItem
    {
        #region Properties
        public ButtonGroup ButtonGroup
        {
            get { return Tag as ButtonGroup; }
        }
        #endregion

        #region Methods

        public MouseClickTVItem(ButtonGroup btnGrp, string label, CustomizationSection custSection)
            : base(custSection, btnGrp, TreeViewItemType.Unknown, TreeViewItemIconType.MouseButtonClick, label)
        {
        }

        internal override void initChildItems()
        {
            ButtonGroup buttonGroup = ButtonGroup;
            if (buttonGroup == null || buttonGroup.ButtonItems == null)
                return;

            // Numbering starts at 2 for the first listed button.
            int btnIndex = 2;
            foreach (ButtonItem buttonItem in buttonGroup.ButtonItems)
            {
                MouseButtonTVItem buttonTVItem = new MouseButtonTVItem(btnIndex++, buttonItem, CUIFile);
                Items.Add(buttonTVItem);
            }
        }

        /// <summary>
        /// A command dropped on the middle of a button of the group becomes that button's command;
        /// otherwise a button for it is added above the item under the mouse for Top, below it for
        /// the other modes, or at the end when dropped on the click node. Only macros are taken, and
        /// the macro is copied into this section first. Returns the assigned or new node, or null.
        /// </summary>
        internal static CUITVItem buttonCommandListDrop(CustomizationSection custSection, ButtonGroup buttonGroup, CUITVItem parentItem,
            CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction)
        {
            if (buttonGroup == null || parentItem == null || commandListItem == null || !commandListItem.IsMenuMacro)
                return null;

            MenuMacro menuMacro = cloneMenuMacro(custSection, commandListItem.MenuMacro);
            if (menuMacro == null)
                return null;

            ButtonItem targetButton = mouseOverTVItem?.Tag as ButtonItem;
            if (targetButton != null && overMode == MultiSelectTreeView.TVItemOverMode.Middle && buttonGroup.ButtonItems.Contains(targetButton))
            {
                targetButton.MacroID = menuMacro.ElementID;
                mouseOverTVItem.UpdateLabel();
                return mouseOverTVItem;
            }

            ButtonItem buttonItem = insertButton(buttonGroup, parentItem, mouseOverTVItem, overMode, menuMacro.ElementID);
            // The buttons are numbered by position, so all of them are rebuilt.
            parentItem.reInitChildItems();
            return parentItem.TreeView?.FindTreeViewItemByTag(buttonItem, parentItem.Items);
        }

        /// <summary>
        /// Copies a dragged button into the group: onto the middle of a button it replaces that
        /// button's command, otherwise it becomes a new button placed as for a command drop. A
        /// button from another file takes a copy of its macro. Returns the assigned node or the new
        /// button, or null.
        /// </summary>
        internal static object buttonClone(CustomizationSection custSection, ButtonGroup buttonGroup, CUITVItem parentItem,
            CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode,
            ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            ButtonItem sourceButton = sourceItem?.Tag as ButtonItem;
            if (buttonGroup == null || parentItem == null || sourceButton == null)
                return null;

            string macroID = sourceButton.MacroID;
            if (sourceItem.CUIFile != custSection && !sourceButton.BlankLine)
            {
                MenuMacro menuMacro = cloneMenuMacro(custSection, sourceItem.CUIFile.getMenuMacro(macroID));
                if (menuMacro == null)
                    return null;
                macroID = menuMacro.ElementID;
            }

            ButtonItem targetButton = mouseOverTVItem?.Tag as ButtonItem;
            if (targetButton != null && overMode == MultiSelectTreeView.TVItemOverMode.Middle && buttonGroup.ButtonItems.Contains(targetButton))
            {
                targetButton.MacroID = macroID;
                mouseOverTVItem.UpdateLabel();
                return mouseOverTVItem;
            }

            return insertButton(buttonGroup, parentItem, mouseOverTVItem, overMode, macroID);
        }

        /// <summary>
        /// Inserts a button with the macro before the insertion point, or at the end.
        /// </summary>
        private static ButtonItem insertButton(ButtonGroup buttonGroup, CUITVItem parentItem, CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode, string macroID)
        {
            object insertionTag = mouseOverTVItem == parentItem ? null :
                CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            ButtonItem buttonItem = new ButtonItem();
            buttonItem.MacroID = macroID;
            // An index of -1 appends.
            buttonGroup.ButtonItems.Insert(insertionTag == null ? -1 : buttonGroup.ButtonItems.IndexOf(insertionTag), buttonItem);
            return buttonItem;
        }
        #endregion

        #region implementation

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return buttonCommandListDrop(CUIFile, ButtonGroup, this, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return buttonClone(CUIFile, ButtonGroup, this, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            // Reorders the model and then rebuilds every child, so button numbers follow the new
            // order. Throws if the group is null.
            reOrderingItems(ButtonGroup.ButtonItems, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }
        #endregion

        #region Drag/Drop Permission Info
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(MouseButtonTVItem), AllowedDropLocation.Child),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}
