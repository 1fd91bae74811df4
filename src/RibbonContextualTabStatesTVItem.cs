namespace EvnoTec.ZaldeLix.Customization
{
    using System.Collections.Generic;
    using EvnoTec.Windows.Ribbon;
    using System.Windows.Controls;
    using EvnoTec.Windows.Interop;
    using EvnoTec.Windows;

    // Class that holds a TabSelectors node in the CUI tree.
    //
    class RibbonContextualTabStatesTVItem : RibbonContainerTVItem
    {
        // Helper accessor variable for the "tag".
        //
        internal RibbonTabSelectorCollection TabSelectors
        {
            get
            {
                return this.Tag as RibbonTabSelectorCollection;
            }
        }

        /// <summary>
        /// LazyLoad makes the tree show a placeholder until the node is expanded.
        /// </summary>
        public RibbonContextualTabStatesTVItem(RibbonTabSelectorCollection tabSelector, CustomizationSection custSection) : base(custSection, tabSelector, TreeViewItemType.RibbonContextualTabStates, TreeViewItemIconType.RibbonContextualTabStates, "ID_MENU0054", isResourceId: true)
        {
            LazyLoad = true;
        }
        internal override void initChildItems()
        {
            // Without a contextual tab evaluator and its rules, the node gets no children.
            if (null == Internal.Windows.RibbonContent.ContextualTabEvaluator || null == Internal.Windows.RibbonContent.ContextualTabEvaluator.Rules)
                return;

            // Create a placeholder if we are to lazy-load
            // This will be deleted when the user clicks on the node
            if (LazyLoad && TabSelectors.Count > 0)
            {
                createPlaceholderItem();
            }

            bool showEmptyTabSelector = MainWindow.ShowEmptyRibbonTabSelector;

            var ruleSelectorDic = new Dictionary<string, RibbonTabSelector>();
            if (TabSelectors.Count > 0)
            {
                foreach (RibbonTabSelector tabSelector in TabSelectors)
                {
                    string[] tabs = tabSelector.Tabs;

                    // Is showEmptyTabSelector is true, show all tab selectors
                    // Or only show tab selectors which contain contextual tabs
                    if (showEmptyTabSelector || (null != tabs && 0 != tabs.Length))
                    {
                        // Add throws if two tab selectors share the same rule.
                        ruleSelectorDic.Add(tabSelector.Rule, tabSelector);
                    }
                }
            }

            // Create a child for each tab selector
            // Need to do this even if lazy-loading, since the user may click the +/- sign,
            // in which case we want to remove the placeholder nodes and initialize the tree
            // with all the child elements.
            foreach (EvnoTec.ZaldeLix.Ribbon.Rule rule in Internal.Windows.RibbonContent.ContextualTabEvaluator.Rules)
            {
                RibbonTabSelector tabSelector = null;
                // Rules with no matching selector are either backed by a new empty selector added
                // to the model, when the show-empty option is on, or skipped.
                ruleSelectorDic.TryGetValue(rule.Uid, out tabSelector);
                if (null == tabSelector)
                {
                    // If show empty tab selector option is on, 
                    // create new tab selector for the child
                    if (showEmptyTabSelector)
                    {
                        tabSelector = new RibbonTabSelector();
                        tabSelector.Rule = rule.Uid;

                        // Add it to the tab selector collection
                        TabSelectors.Add(tabSelector);
                    }
                    else
                    {
                        // Skip adding the child node if Show Empty Tab Selector is off.
                        continue;
                    }
                }

                // Create a new tree view item for the tab selector
                RibbonTabSelectorTVItem tabSelectorTVItem = new RibbonTabSelectorTVItem(rule.DisplayName, tabSelector, this.CUIFile);

                // Add it to the collection of child items (CUIContainerTVItem member)
                Items.Add(tabSelectorTVItem);

                // Normally we would call a helper function that would take care
                // of initializing the child's children... But since we're a RibbonTabSelectorTVItem
                // which is derived from CUIContainerTVItem and not CUITVItem, we have to call it
                // ourself.
                tabSelectorTVItem.initChildItems();
            }
        }

        protected void commandOnlyShowItemsInUse(System.Object sender, System.EventArgs e)
        {
        }
    }
}
