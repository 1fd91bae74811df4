/*
 * Groups a main file's partial files under one tree node, and offers a Load command that opens
 * another file. A drag reorder updates the main file's partial list first and then rebuilds the
 * child nodes in the same order. During the rebuild every child is detached and re-added by
 * matching its Tag, which may be a name string or a section, against the names in the list. After
 * that the header section is flagged as modified.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Interop;
using EvnoTec.ZaldeLix.Interop.Common;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class PartialCUIFilesTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Accepts partial file nodes only as children of this container.
        /// </summary>
        public static new DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
        {
            new DropPermissionInfo(typeof(PartialCUIFileTVItem), AllowedDropLocation.Child),
        };

        public PartialCUIFilesTVItem(CustomizationSection custSection)
            : base(custSection, null, 
                TreeViewItemType.PartialCUIFiles, 
                TreeViewItemIconType.PartialCUIFiles, 
                "ID_INFO3587", true)
        {
            string name = CUIFile != null ? CUIFile.MenuGroupName : Header.ToString();

            // Tag holds the section, while the reorder logic reads the partial list through
            // CUIFile.
            Tag = custSection;
        }

        internal override ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            CUITVItem insertionItem = getInsertionItem(mouseOverTVItem, insertAfter);
            // Dropping onto one of the dragged sections leaves the order unchanged, and the
            // current Items are returned as they are.
            if (insertionItem == null || !draggedElements.Contains(insertionItem.Tag))
            {
                PartialCuiFileCollection cuifs = CUIFile.PartialCuiFiles;
                StringCollection draggedStrCollElements = new StringCollection();
                // Every dragged element is cast to CustomizationSection, and the names are
                // collected before the list is changed.
                foreach (CustomizationSection v in draggedElements)
                {
                    draggedStrCollElements.Add(v.CUIFileName);
                }
                //remove it from the collection
                foreach (string v in draggedStrCollElements)
                {
                    (cuifs as CuiFileCollectionBase).Remove(v);
                }

                //The new insertion index
                CustomizationSection insertionSection = (insertionItem != null) ? insertionItem.Tag as CustomizationSection : null;
                // The index is taken after the dragged names are removed. Example: for [A,B,C,D]
                // with B dropped before D, removal gives [A,C,D], D is at 2, and the insert gives
                // [A,C,B,D]. With no insertion item, the names are appended.
                int insertIndex = (insertionSection == null) ? (cuifs as StringCollection).Count : (cuifs as CuiFileCollectionBase).IndexOf(insertionSection.CUIFileName);
                //Insert the dragged items to the new position
                foreach (string v in draggedStrCollElements)
                {
                    (cuifs as CuiFileCollectionBase).Insert(insertIndex++, v);
                }

                //Update the View tree
                ArrayList orderedTag = new ArrayList();

                // Nodes are copied into a separate list first because Items cannot be changed
                // while it is being enumerated.
                foreach (CUITVItem item in Items)
                {
                    orderedTag.Add(item as CUITVItem);
                }
                //remove the dragged items of this container
                foreach (CUITVItem v in orderedTag)
                {
                    Items.Remove(v);
                }
                //reinsert to the new positons
                foreach (string v in (cuifs as StringCollection))
                {
                    foreach (CUITVItem tvItem in orderedTag)
                    {
                        // A node matches when its Tag is the name itself or a section with that
                        // file name. Only the first match is added, and nodes that match no name
                        // are not re-added.
                        if ((tvItem.Tag is string && (tvItem.Tag as string) == v) || (tvItem.Tag is CustomizationSection && (tvItem.Tag as CustomizationSection).CUIFileName==v))
                        {
                            Items.Add(tvItem);
                            break;
                        }
                    }
                }
                orderedTag.Clear();
                // The main file's header section is flagged as modified because its partial list
                // changed.
                CUIFile.SetHeaderSectionIsModified();
            }
            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0030", new RoutedEventHandler(commandLoad));
        }

        private void commandLoad(object sender, EventArgs e)
        {
            // Loading is handed to the tree control's OnOpen, which uses no state from this node.
            MainWindow.Instance?.customizeTreeViewControl?.OnOpen();
        }
    }
}
