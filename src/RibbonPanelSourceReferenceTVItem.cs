/*
 * Tree node for a panel reference inside a ribbon tab. It looks up the referenced panel by id,
 * first in its own section's ribbon root and then across every loaded customization section, and
 * shows that panel's name or text as its header. The lookup also sets a validity flag. The node
 * cannot be copied or duplicated, reorders only among nodes of its own type through its parent,
 * and on removal detaches its reference from the owning tab's item list.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;

using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// This class represents a tree node which holds a RibbonPanelSourceReference element
    /// </summary>
    internal class RibbonPanelSourceReferenceTVItem : RibbonItemTVItem
    {
        //-----------------------------------------------------------------------------------

        internal RibbonPanelSourceReference PanelSourceReference
        {
            get
            {
                // Tag holds the model element passed to the base constructor; the cast yields null
                // if Tag is of another type, which UpdateLabel guards against before using it.
                return this.Tag as RibbonPanelSourceReference;
            }
        }

        /// <summary>
        /// Set by UpdateLabel: true when the referenced panel was found in any section, false when
        /// it was not; left unchanged when PanelSourceReference is null.
        /// </summary>
        internal bool IsRibbonPanelSourceReferenceValid { get; set; }

        //-----------------------------------------------------------------------------------

        public RibbonPanelSourceReferenceTVItem(RibbonPanelSourceReference panelRef, CustomizationSection custSection)
            : base(custSection, panelRef, TreeViewItemType.RibbonPanel, TreeViewItemIconType.RibbonPanel)
        {
            UpdateLabel();
        }

        //-----------------------------------------------------------------------------------

        internal override void UpdateLabel()
        {
            if (PanelSourceReference == null)
                return;

            // The owning section's ribbon root is searched first, and the wider search over all
            // sections runs only on a miss.
            RibbonPanelSource panelSource = CUIFile.MenuGroup.RibbonRoot.FindPanel(PanelSourceReference.PanelId);
            if (panelSource == null)
            {
                //For partial cui or other non-acad cui file case
                Collection<CustomizationSection> sections = MainWindow.GetCustomizationSections();
                foreach (CustomizationSection section in sections)
                {
                    // Each section is searched by its menu group name, and the loop stops at the
                    // first hit, so with a duplicate panel id the earliest section in the
                    // collection wins.
                    panelSource = RibbonRoot.FindPanelSource(sections, section.MenuGroupName, PanelSourceReference.PanelId);
                    if (panelSource != null)
                        break;
                }
            }

            if (panelSource != null)
            {
                IsRibbonPanelSourceReferenceValid = true;
                // Name takes precedence and Text is used only when Name is null or empty; the
                // result passes through Util.ReplaceNewLineWithSpace before becoming the header.
                Header = Util.ReplaceNewLineWithSpace((string.IsNullOrEmpty(panelSource.Name)
                                                        ? panelSource.Text : panelSource.Name));
            }
            else
            {
                // When no panel is found the header keeps whatever it held before.
                IsRibbonPanelSourceReferenceValid = false;
            }
        }

        //-----------------------------------------------------------------------------------

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            //check for special cases first
            if (mouseOverTVItem.GetType() == this.GetType())
            {
                // A drop onto a sibling reference is handed to the parent so the tab orders its
                // references; any other target yields null.
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            return null;
        }

        internal override bool IsCopyAllowed()
        {
            return false;
        }

        internal override bool IsDuplicateAllowed()
        {
            return false;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItem(cm, "ID_CUI3404", new RoutedEventHandler(commandRemove), IsEditEnable);
            // Paste needs both IsPasteAllowed and the edit flag, while remove needs only the edit
            // flag.
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), (IsPasteAllowed() && IsEditEnable));
        }

        protected override void commandRemove(object sender, EventArgs e)
        {
            TreeView.RemoveSelectedTVItems(true, false);
        }



        internal override void commandPaste(object sender, EventArgs e)
        {
            doPaste(sender, e, true);
        }

        /// <summary>
        /// Only panel sources and other panel references may be dropped here, and only beside this
        /// node.
        /// </summary>
        static public DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
            new DropPermissionInfo(typeof(RibbonPanelSourceTVItem), AllowedDropLocation.Brother),
            new DropPermissionInfo(typeof(RibbonPanelSourceReferenceTVItem), AllowedDropLocation.Brother),
        };

        protected override bool OnRemoveElement()
        {
            RibbonTabSourceTVItem item = Parent as RibbonTabSourceTVItem;
            if (item == null)
                return false;
            // Removal works only when the parent is a tab node; under any other parent nothing is
            // detached and false is returned.
            item.TabSource.Items.Remove(PanelSourceReference);
            return true;
        }
    }
}
