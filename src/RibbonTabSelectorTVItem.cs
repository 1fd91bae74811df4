/*
 * Shows a RibbonTabSelector, a list of tab IDs held in Tag, as a node whose children are
 * RibbonTabTVItem nodes for the tabs those IDs resolve to in the menu group's RibbonRoot. A clone
 * adds a tab's ID to the selector, and a tab from another customization file is copied in first. A
 * reorder moves an ID within the list. Both mark the selector modified and rebuild the affected
 * nodes.
 */
using System;
using System.Linq;
using System.Windows;
using EvnoTec.ZaldeLix.Customization.resources;
using System.Windows.Controls;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class RibbonTabSelectorTVItem : RibbonContainerTVItem
    {
        internal RibbonTabSelector TabSelector
        {
            get
            {
                return Tag as RibbonTabSelector;
            }
        }

        public RibbonTabSelectorTVItem(string text, RibbonTabSelector ps, CustomizationSection custSection)
            : base(custSection, ps, TreeViewItemType.RibbonTab, TreeViewItemIconType.RibbonTabSelector, null, false)
        {            
            LazyLoad = true;
            this.Header = text;
        }

        /// <summary>
        /// Left empty, so the header stays the text given to the constructor.
        /// </summary>
        internal override void UpdateLabel()
        {            
        }

        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[]
                                                                                        {
                                                                                            new DropPermissionInfo(typeof(RibbonTabSourceTVItem), AllowedDropLocation.Child)
                                                                                        };

        internal override void initChildItems()
        {
            var tabs = TabSelector.Tabs;

            // The placeholder is used only when there are tabs; an empty selector gets no children
            // at all.
            if(LazyLoad && tabs.Length > 0)
            {
                createPlaceholderItem();

                return;
            }

            foreach (var tabID in tabs)
            {
                RibbonTabSource rs = CUIFile.MenuGroup.RibbonRoot.FindTab(tabID);
                if(rs == null)
                {
                    // An ID that has no tab is skipped; later tabs are still shown.
                    continue;
                }
                RibbonTabTVItem sp = new RibbonTabTVItem(rs, CUIFile);
                this.Items.Add(sp);
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // Whether the source belongs to this customization file decides if the tab is
            // referenced as it is or copied in first.
            bool sameCUIFile = CUIFile == sourceItem.CUIFile;

            RibbonTabSourceTVItem sourceRibbonTabTVItem = sourceItem as RibbonTabSourceTVItem;
            if (sourceRibbonTabTVItem == null)
            {
                return null;
            }

            RibbonTabSource tabSource = sourceRibbonTabTVItem.TabSource;
            if (tabSource == null)
            {
                return null;
            }

            if(!sameCUIFile)
            {
                // A tab from another file is copied under this file's RibbonRoot and added to its
                // RibbonTabSources, so the ID put into the selector resolves here.
                RibbonTabSource newTabSource = new RibbonTabSource(CUIFile.MenuGroup.RibbonRoot);
                newTabSource.CopyFrom(tabSource);

                tabSource = newTabSource;
                CUIFile.MenuGroup.RibbonRoot.RibbonTabSources.Add(tabSource);
            }

            //update tabSelector
            if(TabSelector.Contains(tabSource.ElementID))
            {
                return null;
            }

            // An ID is listed at most once, so a tab already in the selector is refused. Over a
            // tab node the ID is inserted relative to that tab, and over anything else it is
            // appended; a failed insert or append returns null.
            if(mouseOverTVItem is RibbonTabTVItem)
            {
                RibbonTabTVItem tvItem = mouseOverTVItem as RibbonTabTVItem;
                if(!TabSelector.Insert(tabSource.ElementID, tvItem.TabSource.ElementID))
                {
                    return null;
                }
            }
            else if(!TabSelector.Append(tabSource.ElementID))
            {
                return null;
            }

            TabSelector.SetIsModified();

            // For the same file only this node's children change. For another file the grandparent
            // node is rebuilt; the tree view and selector are read beforehand, and the selector's
            // node is then found again by its Tag and expanded and selected.
            if(sameCUIFile)
            {
                reInitChildItems();
            }
            else
            {
                var tv = this.TreeView;
                var ts = this.TabSelector;
                (this.Parent.Parent as CUIContainerTVItem).reInitChildItems();
                CUITVItem item = tv.FindTreeViewItemByTag(ts);
                if(item != null)
                {
                    item.IsExpanded = true;
                    item.IsSelected = true;
                }
            }

            return tabSource;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Only a single dragged tab is handled. Any other count, or a drop that is not onto a
            // tab node, changes nothing.
            if (draggedElements.Count != 1)
            {
                return this.Items;
            }

            RibbonTabSource item = draggedElements[0] as RibbonTabSource;
            RibbonTabTVItem tvItem = mouseOverTVItem as RibbonTabTVItem;
            if (item != null && tvItem != null)
            {
                string id = item.ElementID;
                // The ID is removed and then inserted again relative to the target tab. Dropping a
                // tab on itself is ignored, and insertAfter is not used.
                if(TabSelector.Contains(id) && id != tvItem.TabSource.ElementID)
                {
                    TabSelector.Remove(id);
                    if (TabSelector.Insert(id, tvItem.TabSource.ElementID))
                    {
                        this.reInitChildItems();
                        TabSelector.SetIsModified();
                    }
                }
            }

            return this.Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            // The only menu entry is paste, enabled when paste is allowed and editing is enabled.
            addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), this.IsPasteAllowed() && this.IsEditEnable);
        }
    }
}
