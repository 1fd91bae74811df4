/*
 * One button of a mouse button group. mIndex is the number the user sees; the label shows it with
 * the button's command, or "none" for a blank button.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Shows one button of a mouse button group in the customization tree and labels it from the
    /// macro its button item points to. Command drops, clones and reordering are not handled here
    /// but passed to the parent node, and removal takes the button item out of the parent's button
    /// group. The node adds nothing to its own context menu.
    /// </summary>
    internal class MouseButtonTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Set only by the constructor and read only by UpdateLabel; it is not taken from the
        /// button item.
        /// </summary>
        int mIndex;

        #region Properties
        public ButtonItem ButtonItem
        {
            get { return Tag as ButtonItem; }
        }
        #endregion

        #region Methods

        public MouseButtonTVItem(int index, ButtonItem buttonItem, CustomizationSection custSection)
            : base(custSection, buttonItem, TreeViewItemType.Unknown, TreeViewItemIconType.Command)
        {
            mIndex = index;
            // Runs after mIndex is assigned, because the label is built from it.
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            MenuMacro macro = null;
            // Blank buttons, or buttons whose macro no longer resolves, show the localized "none"
            // name.
            if (ButtonItem != null && !ButtonItem.BlankLine)
                macro = CUIFile.getMenuMacro(ButtonItem.MacroID);

            // With index 2 and a macro named Copy, the header becomes the localized button word
            // followed by "2: Copy".
            string labelFormat = LocalResources.GetString("IDS_BUTTON") + "{0}: {1}";

            // A macro that is found but has no inner macro also falls back to the "none" label.
            if (macro != null && macro.macro != null)
                Header = String.Format(labelFormat, mIndex, macro.macro.Name);
            else
                Header = String.Format(labelFormat, mIndex, LocalResources.GetString("IDS_NONE_PROPCMDNAME"));
        }
        #endregion

        #region implementation
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // The parent node decides where a dropped command goes, so a drop on a button acts
            // like a drop on its group.
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        protected override bool OnRemoveElement()
        {
            // Removal fails without error if the parent is not a button group or no longer holds
            // this item.
            ButtonGroup buttonGroup = Parent?.Tag as ButtonGroup;
            if (buttonGroup != null && buttonGroup.ButtonItems.Contains(ButtonItem))
            {
                buttonGroup.ButtonItems.Remove(ButtonItem);
                return true;
            }
            return false;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Buttons may only be dropped beside other buttons, never into them.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(MouseButtonTVItem), AllowedDropLocation.Brother),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}
