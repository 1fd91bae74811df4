/*
 * Base for tree nodes whose tag is a RibbonCommandHolder, a slot that carries one command rather
 * than being added to or removed from a container. Dropping a command list macro, or cloning
 * another command node, copies its command into the holder. Removal clears the holder's command ID
 * instead of detaching it.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System.Collections.Generic;
    using EvnoTec.Windows.Ribbon;
    using System.Windows.Controls;
    using EvnoTec.Windows.Interop;
    using EvnoTec.Windows;
    using System.Windows;

    /// <summary>
    /// Class that holds an Command Button option in the ribbon custom option.
    /// </summary>
    abstract class RibbonCommandHolderTVItem : RibbonItemContainerTVItem
    {
        // Helper accessor variable for the "tag".
        //
        internal RibbonCommandHolder Launcher
        {
            get
            {
                return this.Tag as RibbonCommandHolder;
            }
        }

        public RibbonCommandHolderTVItem(RibbonCommandHolder item, CustomizationSection custSection) : base(custSection, item, TreeViewItemType.RibbonItem, TreeViewItemIconType.RibbonDialogBoxLauncher, null, false)
        {
        }

        // Overrides RibbonTVItem's OnCommandListDrop().
        //
        override internal CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Only allows command or macro from Command List item.
            if (!commandListItem.IsMenuMacro) // if not menu macro (command or system variable), just return
                return null;

            var copiedMenuMacro = commandListItem.MenuMacro;
            if (null == copiedMenuMacro)
                return null;

            // A drop on the middle of the node copies the macro into the holder and returns this
            // node. A drop below it is passed to a split button parent, with this node as the
            // mouse-over item. Every other case returns null.
            switch (overMode)
            {
                case MultiSelectTreeView.TVItemOverMode.Middle:
                    this.Launcher.CopyFrom(copiedMenuMacro);
                    return this;

                case MultiSelectTreeView.TVItemOverMode.Bottom:
                    // if my parent is a SplitButton, I handle this case.
                    if (this.Parent is RibbonSplitButtonTVItem)
                        return (this.Parent as RibbonSplitButtonTVItem).OnCommandListDrop(commandListItem, this, overMode, macroCloneAction);
                    break;
            }
            return null;
        }
        // Overrides RibbonItem's OnCloneItem(). When cloned from RibbonItem (QuickAccessToolbar, QuickAccessPopup);
        //
        override internal object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Only command holder, command button and plain button nodes can be cloned here. The
            // source tag's command is copied into the existing holder, and this node is returned
            // as the result.
            if ((sourceItem is RibbonCommandHolderTVItem || sourceItem is RibbonCommandButtonTVItem || sourceItem is RibbonButtonTVItem) == false) return null;

            Launcher.CopyFrom(sourceItem.Tag as RibbonItem);
            return this;
        }

        override protected void addContextMenuItems(ContextMenu cm)
        {
            this.addContextMenuItemSeparator(cm);
            // Remove is enabled only while editing is allowed and the holder has a command ID to
            // clear.
            var enablingCondition = (this.IsEditEnable && null != this.Launcher && !string.IsNullOrEmpty(this.Launcher.CommandID));
            this.addContextMenuItem(cm, "ID_MENU0051", this.commandRemove, enablingCondition);// &Remove (0051)
            this.addContextMenuItem(cm, "ID_CUI3173", this.commandPaste, this.IsPasteAllowed() && this.IsEditEnable);        // &Paste (3173)
        }

        protected override bool OnRemoveElement()
        {
            // The holder stays in its parent: its command ID is cleared and it is marked modified.
            // The method reports false, where the other ribbon nodes here report true.
            if(null != this.Launcher)
            {
                this.Launcher.CommandID = null;
                this.Launcher.SetIsModified();
            }
            return false;
        }
    }
}
