using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using Autodesk.AutoCAD.CUIFramework;
using ZwControls;
using ZwDataTypes;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Tree node for the root of the ribbon tab list. Its Tag is the RibbonTabSourceCollection, and
    /// each child wraps one RibbonTabSource. Children load lazily on first demand.
    /// </summary>
    internal class RootRibbonTabsTVItem : RibbonContainerTVItem
    {
        #region Internal Data Properties

        /// <summary>
        /// The RibbonTabSources contained by this container
        /// </summary>
        internal RibbonTabSourceCollection TabSources
        {
            // This returns null when the Tag holds anything other than a
            // RibbonTabSourceCollection. Every caller must allow for that.
            get { return this.Tag as RibbonTabSourceCollection; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor</summary>
        /// <param name="tabSources">ribbon tab sources collection object</param>
        public RootRibbonTabsTVItem(
           RibbonTabSourceCollection tabSources,
           CustomizationSection custSection
        ) : base (
           custSection,
           tabSources,
           TreeViewItemType.RibbonTabSet,
           TreeViewItemIconType.RibbonTabs,
           "ID_MENU0053",
           true
        )
        {
           // Lazy loading makes initChildItems add a placeholder child. The tree then shows an
           // expander before the real tab items have been built.
           LazyLoad = true ;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initialize child items of this container</summary>
        internal override void initChildItems()
        {
            // With no collection there are no children to build, so the node stays empty.
            if (TabSources == null)
            {
                return;
            }
            // The placeholder is added only when there is at least one tab to show. An empty
            // collection gets no expander.
            if (LazyLoad && TabSources.Count > 0)
            {
                createPlaceholderItem();
                return;
            }
            foreach (RibbonTabSource tabSource in TabSources)
            {
                // Each tab item builds its own children straight away, before it joins this
                // container.
                RibbonTabSourceTVItem newItem = new RibbonTabSourceTVItem(tabSource, CUIFile);
                newItem.initChildItems();
                Items.Add(newItem);
            }
        }

        /// <summary>
        /// Handle the clone-on-drop operation for children object
        /// </summary>
        /// <param name="sourceItem">object of the source item</param>
        /// <param name="mouseOverTVItem"></param>
        /// <param name="overMode"></param>
        /// <param name="mAction"></param>
        /// <param name="cAction"></param>
        /// <returns></returns>
        internal override object OnCloneItem(
            CUITVItem sourceItem,
            CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode,
            ref MacroCloneAction mAction,
            ref ContainerCloneAction cAction
        )
        {
            // There is nothing to clone, so no element is created and the caller gets null.
            if (sourceItem == null)
            {
                return null;
            }

            // create a new RibbonTabSource, and initialize it with the source TVItems data
            RibbonTabSourceTVItem srcTabItem = sourceItem as RibbonTabSourceTVItem;
            if (srcTabItem == null)
            {
                // Anything that is not a tab, such as a panel reference, is handed to the tab
                // under the mouse. Only that tab can take it. When the drop is not over a tab, the
                // drop is refused.
                RibbonTabSourceTVItem tTabSourceItem = mouseOverTVItem as RibbonTabSourceTVItem;
                if (tTabSourceItem != null)
                {
                    return tTabSourceItem.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
                }
                return null;
            }

            RibbonTabSource srcTabSrc = srcTabItem.TabSource ;
            if (srcTabSrc == null)
            {
                return null;
            }
            // The copy is a new tab owned by this file's ribbon root. Only its contents are copied
            // from the source, so it does not stay tied to the source's file.
            RibbonTabSource newTabSrc = new RibbonTabSource(CUIFile.MenuGroup.RibbonRoot);
            newTabSrc.CopyFrom(srcTabSrc);

            // if not for workspace, set a unique name for it
            if (cAction != ContainerCloneAction.ForWorkspace)
            {
                // A workspace clone keeps the source name because it refers to an existing tab.
                // Every other clone needs a name that no other tab uses.
                int index = 0;
                string name = LocalResources.GetString("ID_MENU0048") + sourceItem.Header.ToString();
                RibbonTabSourceCollection tRibbonTabs = CUIFile.MenuGroup.RibbonRoot.RibbonTabSources;
                // The name must be both free and not held by any existing tab. The suffix grows
                // until both hold. For a prefix P and header "Home", the names tried are "PHome",
                // then "PHome1", "PHome2" and so on.
                while (!tRibbonTabs.IsNameFree(name) || tRibbonTabs.FindRibbonTabWithName(name) != null)
                {
                    index++;
                    name = LocalResources.GetString("ID_MENU0048") + sourceItem.Header.ToString() + index;
                }
                newTabSrc.Name = name;
                newTabSrc.Text = name;
            }

            // now insert the newly created RibbonTabSource
            if (Items.Count <= 0 || mouseOverTVItem == null || mouseOverTVItem is RootRibbonTabsTVItem)
            {
                // A drop on an empty list, on no item, or on the root itself appends the tab at
                // the end of the collection.
                CUIFile.MenuGroup.RibbonRoot.RibbonTabSources.Add(newTabSrc);
            }
            else
            {
                RibbonTabSourceTVItem tTabSourceItem = mouseOverTVItem as RibbonTabSourceTVItem;
                if (tTabSourceItem == null)
                {
                    return null;
                }

                // The index comes from the collection, not from the tree. A drop on the bottom
                // half of tab 2 inserts the new tab at index 3.
                int indPos = CUIFile.MenuGroup.RibbonRoot.RibbonTabSources.IndexOf(mouseOverTVItem.Tag as RibbonTabSource);
                if (overMode == MultiSelectTreeView.TVItemOverMode.Bottom)
                {
                    indPos++;
                }
                CUIFile.MenuGroup.RibbonRoot.RibbonTabSources.Insert(indPos, newTabSrc);
            }

            // The ribbon is marked as modified before the tree is rebuilt, so the change is saved
            // even if a rebuild fails.
            Ribbon.SetIsModified();

            // initialize children if already created
            if (cAction == ContainerCloneAction.ForWorkspace)
            {
                // A workspace clone also changes what the panels view shows, so that view is
                // rebuilt as well.
                getRibbonPanelsTVItem().reInitChildItems();
            }
            getRibbonTabsTVItem().reInitChildItems();

            return newTabSrc;
        }

        /// <summary>
        /// Create new user defined ribbon Tab and allow name editing
        /// </summary>
        public void createNewRibbonTab()
        {
           // The children must be real items before a new one is added. Otherwise the placeholder
           // would stay among them.
           loadSubTVItems() ;

           RibbonRoot tRoot = CUIFile.MenuGroup.RibbonRoot;
           if (tRoot == null) 
           {
              return ;
           }

           // create internal structure object
           RibbonTabSource newTabSrc = new RibbonTabSource(CUIFile.MenuGroup.RibbonRoot);

           // create corresponding RibbonTabSource TVItem
           RibbonTabSourceTVItem tNewItem = new RibbonTabSourceTVItem(
              newTabSrc,
              CUIFile
           ) ;

           // insert it after the last element if any
           insertAfterTVItem(Items, tNewItem, Items.Count == 0 ? null : Items[Items.Count - 1] as CUITVItem) ;

           // generate a unique name
           bool tNameUsed = true ;
           // Numbering starts at 1 and goes up until itemExist reports the name as unused. The
           // tree shows "Tab1", "Tab2" and so on, with the localized base text.
           string tNewName = null ;
           string tBaseName = LocalResources.GetString("ID_MENU0009");
           int index = 1 ;
           while (tNameUsed)
           {
              tNewName = tBaseName + index;
              tNameUsed = itemExist(tNewName) ;
              index++ ;
           }
           // rename the new tab
           tNewItem.Header = newTabSrc.Name = newTabSrc.Text = tNewName ;
           // The header is set in code before the rename edit begins. This flag makes the display
           // name follow later edits too.
           tNewItem.UpdateDisplayNameToo = true ;

           // add the newly created tab to RibbonRoot
           tRoot.RibbonTabSources.Add(newTabSrc);

           // The tab is in the root collection at this point, so the change is recorded before the
           // rename edit starts.
           Ribbon.SetIsModified();

           // perform after create handling
           tNewItem.afterNew(false, true) ;
        }

        /// <summary>
        /// Reorder ribbon tabs when performing a drag and drop operation
        /// </summary>
        /// <param name="draggedElements">list of dragged items</param>
        /// <param name="mouseOverTVItem">item mouse release on</param>
        /// <param name="insertAfter">should insert after or before mouse item</param>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // handle reordering
            ReOrderingNodes(TabSources, draggedElements, mouseOverTVItem, insertAfter) ;
            // The data collection is reordered first. The child items are then rebuilt from it, so
            // tree order always matches data order.
            reInitChildItems();

            Ribbon.SetIsModified() ;

            // return new children items
            return Items ;
        }

        /// <summary>
        /// Add define for this container
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
           addContextMenuItemSeparator(cm) ;
           addEditContextMenuItem(cm, "ID_MENU0009", new RoutedEventHandler(commandNewTab));
           addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), this.IsPasteAllowed() && this.IsEditEnable);
        }

        private void commandNewTab(object sender, EventArgs e)
        {
           createNewRibbonTab() ;
        }

        /// <summary>
        /// Prepare for customizer mode
        /// </summary>
        /// <param name="ws">ws parent workspace</param>
        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            // Every tab must exist as a real item before check boxes can be shown on all of them.
            if (LazyLoad)
            {
                loadSubTVItems();
            }

            int sumChecked = 0 ;

            // Each tab sets its own checked or indeterminate state from the workspace. Only tabs
            // that are fully checked count toward the parent's state.
            foreach (RibbonTabSourceTVItem ribbonTabSourceTVItem in Items)
            {
                //turn on visibility of checkbox
                ribbonTabSourceTVItem.CheckBoxVisibility = Visibility.Visible;

                // customize the tab panels and do the checkbox checked and indeterminate settings
                ribbonTabSourceTVItem.EnterCustomizeWorkspaceMode(ws);

                // count the checked ribbon tab
                if (ribbonTabSourceTVItem.CheckBoxChecked == true)
                {
                    // Indeterminate tabs are not counted here. Only a value of true counts.
                    sumChecked++;
                }
            }

            // toggle the checkbox status
            changeParentCheckBoxState(this, sumChecked);
        }


        /// <summary>
        /// Turn off customize mode
        /// </summary>
        public void ExitCustomizeWorkspaceMode()
        {
            // This loop has no lazy-load guard. Tabs that were never loaded have no check boxes to
            // hide.
            foreach (RibbonTabSourceTVItem ribbonTabSourceTVItem in Items)
            {
                //turn off visibility of checkbox since we are out of customizer mode
                ribbonTabSourceTVItem.CheckBoxVisibility = Visibility.Collapsed;

                //close customize mode in the sub tabs
                ribbonTabSourceTVItem.ExitCustomizeWorkspaceMode();
            }
        }
        #endregion

        /// <summary>
        /// Useful when drag and drop so that we do not have to create duplicates of interfaces
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo(typeof(RibbonTabSourceTVItem),         AllowedDropLocation.Child)
      };
   }
}
