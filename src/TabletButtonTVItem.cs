/*
 * Shows one tablet button of a click group as a leaf tree node, labelled with its number and the
 * name of its assigned macro. The parent click node fixes the number at construction. The label is
 * rebuilt from the ButtonItem in Tag by looking up its MacroID in CUIFile. Drops, clones and
 * reorders are all passed to the parent container, and removal takes the ButtonItem out of the
 * parent's ButtonGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TabletButtonTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Button number shown in the header; it is set once by the creator and does not change
        /// when the item moves.
        /// </summary>
        int mIndex;

        #region Properties
        public ButtonItem Tag
        {
            get { return base.Tag as ButtonItem; } //returns null if not of appropriate type
            set { base.Tag = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The header is built here from the current Tag, so a new node shows its macro right away.
        /// </summary>
        public TabletButtonTVItem(int index, ButtonItem buttonItem, CustomizationSection custSection)
            : base(custSection, buttonItem, TreeViewItemType.TabletButton, TreeViewItemIconType.Command)
        {
            mIndex = index;
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            MenuMacro macro = null;
            // A blank button skips the lookup and shows the none label. A MacroID that resolves to
            // nothing, or to a MenuMacro whose inner macro is null, is shown the same way.
            if (!Tag.BlankLine)
                macro = CUIFile.getMenuMacro(Tag.MacroID);

            // Example: with index 3 and a macro named Line, the header is the IDS_BUTTON text
            // followed by 3: Line.
            string labelFormat = LocalResources.GetString("IDS_BUTTON") + "{0}: {1}";

            if (macro != null && macro.macro != null)
                Header = String.Format(labelFormat, mIndex, macro.macro.Name);
            else
                Header = String.Format(labelFormat, mIndex, LocalResources.GetString("IDS_NONE_PROPCMDNAME"));
        }
        #endregion

        #region implementation
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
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
            // Removal only works when the parent node's Tag is a ButtonGroup that holds this
            // ButtonItem; otherwise nothing changes and false is returned.
            ButtonGroup buttonGroup = Parent.Tag as ButtonGroup;
            if (buttonGroup != null && buttonGroup.ButtonItems.Contains(Tag))
            {
                buttonGroup.ButtonItems.Remove(Tag);
                return true;
            }
            return false;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Only other tablet buttons may be dropped here, and only beside this node, never into it.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(TabletButtonTVItem), AllowedDropLocation.Brother),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion

    }
}
