/*
 * Backs the Quick Properties and Rollover Tooltip nodes of the customization tree. Both come from
 * this one class and are told apart by ItemType. The ObjectTypes getter fills an
 * ObjectTypeCollectionTree on first read from the matching object type collection of the CUI
 * file's menu group, then refreshes the main window's object type view. The restore command
 * reloads the same-named CUI file from the user data cache folder and copies its sorted Quick
 * Properties object types over the current ones. It then clears IsObjectTypeListCreated so the
 * next ObjectTypes read rebuilds the tree before the quick property control is repopulated.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows.Controls;
    using System.Windows;
    using EvnoTec.Windows.Ribbon;
    using EvnoTec.ZaldeLix.DatabaseServices;
    using System.IO;

    // Class that holds the Quick Properties node in the CUI tree.
    //
    internal class QuickPropertyTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Guards the one-time build in ObjectTypes. The restore command sets it back to false to
        /// force a rebuild on the next read.
        /// </summary>
        internal bool IsObjectTypeListCreated { get; private set; } = false;

        /// <summary>
        /// Data structure to maintain objects
        /// </summary>
        internal ObjectTypeCollectionTree ObjectTypesTree { get; private set; }

        public ObjectTypeCollectionTree ObjectTypes
        {
            get
            {
                // The flag and a new empty tree are set before any lookup. When the CUI file,
                // section, menu group or collection is null, the empty tree is kept and nothing is
                // retried until the flag is cleared.
                if (!this.IsObjectTypeListCreated)
                {
                    this.IsObjectTypeListCreated = true;
                    this.ObjectTypesTree = new ObjectTypeCollectionTree();

                    ObjectTypeCollection objTypeCollection = null;
                    // Rollover Tooltip nodes read RolloverTooltipObjectTypes and Quick Property
                    // nodes read QuickPropertiesObjectTypes. Any other item type leaves the
                    // collection null and the tree empty.
                    if (TreeViewItemType.RolloverTooltip == this.ItemType)
                    {
                        objTypeCollection = this.CUIFile?.CustomizationSection?.MenuGroup?.RolloverTooltipObjectTypes;
                    }
                    else if (TreeViewItemType.QuickProperty == this.ItemType)
                    {
                        objTypeCollection = this.CUIFile?.CustomizationSection?.MenuGroup?.QuickPropertiesObjectTypes;
                    }

                    // Make sure it's not null and the main window is created
                    if (null != objTypeCollection && null != MainWindow.Instance)
                    {
                        CustomizationSection.IsParsing = true;

                        // Add object types parsed from the CUI file.
                        this.ObjectTypesTree.AddObjectTypesParsedFromCUIFile(objTypeCollection);

                        // Sort by display name
                        QuickPropertyUtil.SortByDisplayName(objTypeCollection);

                        // Update the list of object types displayed
                        MainWindow.Instance.UpdateObjectTypesView();

                        CustomizationSection.IsParsing = false;
                    }
                }
                return this.ObjectTypesTree;
            }
        }

        /// <summary>
        /// Only TreeViewItemType.QuickProperty gets the Quick Property icon; every other type,
        /// Rollover Tooltip included, gets the Rollover Tooltip icon. The node has no tag, and its
        /// label is passed as a resource id.
        /// </summary>
        public QuickPropertyTVItem(CustomizationSection custSection, TreeViewItemType treeViewItemType, string itemResourceID) : base(
            custSection,
            null,
            treeViewItemType,
            (treeViewItemType == TreeViewItemType.QuickProperty ? TreeViewItemIconType.QuickProperty : TreeViewItemIconType.RolloverTooltip),
            itemResourceID,
            true){ }


        /// <summary>
        /// Adds custom menu items to the right-click context menu of this TreeView item.
        /// </summary>
        /// <param name="cm"></param>
        override protected void addContextMenuItems(ContextMenu cm)
        {
            // Only Quick Property nodes get the restore entry, and it is enabled only while the
            // CUI file document reports CanBeReset.
            if (this.ItemType == TreeViewItemType.QuickProperty)
            {
                // &Restore to Default Settings...
                this.addContextMenuItemEx(cm, LocalResources.GetString("ID_CUI4100"), this.commandQuickPropertyRestoreDefault, this.CUIFileDoc.CanBeReset);
            }
        }

        protected void commandQuickPropertyRestoreDefault(Object sender, System.EventArgs e)
        {
            // Only prompt when the querying flag is set to true.
            bool dontAskAgain = !ObbeVoUtil.getSysVar("_ZW_SHOWQPDEFAULTDLG");

            bool? dialogResult = true;

            if (!dontAskAgain)
            {
                TaskWindow taskWindow = new TaskWindow(500, 300, dontAskAgain, true);
                taskWindow.setLocalResources(LocalResources.GetString("ID_CUI4101"), // Quick Properties Confirmation
                                    LocalResources.GetString("ID_CUI4102"), // Restore to the product default the current Quick Properties settings?
                                    LocalResources.GetString("ID_CUI4103"), // Yes
                                    LocalResources.GetString("ID_CUI4104"), // No
                                    LocalResources.GetString("ID_CUI4105")); // Don't ask me this again 

                dialogResult = taskWindow.ShowDialog();
                bool checkState = taskWindow.CheckState;
                // Inside this branch dontAskAgain is false. The variable is therefore written only
                // when CheckState comes back true, and then as 0, which turns the prompt off for
                // later runs.
                if (dontAskAgain != checkState)
                {
                    ObbeVoUtil.setSysVar("_ZW_SHOWQPDEFAULTDLG", checkState ? 0 : 1);
                }
            }

            // ShowDialog returns a nullable bool, and comparing it with true treats both false and
            // null as a refusal.
            if (true == dialogResult)
            {
                if (!string.IsNullOrEmpty(this.CUIFile?.CUIFileName))
                {
                    // The default file has the current file's name inside UserDataCacheLangPath.
                    // The two are joined by plain concatenation, so that path must end with a
                    // separator; for a current file named main.cuix, the default is read from
                    // UserDataCacheLangPath followed by main.cuix.
                    string defaultCuiFile = MainWindow.UserDataCacheLangPath + Path.GetFileName(this.CUIFile.CUIFileName);
                    var customizationSect = new CustomizationSection(defaultCuiFile);

                    QuickPropertyUtil.SortByDisplayName(customizationSect?.MenuGroup?.QuickPropertiesObjectTypes);
                    // The default collection is sorted by display name before copying, so the
                    // current Quick Properties list takes the default order. The current
                    // collection's contents are replaced, not the collection object itself.
                    this.CloneObjectTypes(customizationSect?.MenuGroup?.QuickPropertiesObjectTypes, this.CUIFile.MenuGroup?.QuickPropertiesObjectTypes);

                    if (null != MainWindow.Instance?.quickPropertyControl)
                    {
                        var tempItem = this;
                        ObjectTypeCollection objTypeCollection = null;
                        bool isRolloverTooltip = false;
                        if (TreeViewItemType.QuickProperty == tempItem.ItemType)
                        {
                            objTypeCollection = tempItem?.CUIFile?.CustomizationSection?.MenuGroup?.QuickPropertiesObjectTypes;
                        }
                        else if (TreeViewItemType.RolloverTooltip == tempItem.ItemType)
                        {
                            isRolloverTooltip = true;
                            objTypeCollection = tempItem?.CUIFile?.CustomizationSection?.MenuGroup?.RolloverTooltipObjectTypes;
                        }

                        if (null != objTypeCollection)
                        {
                            // update the ObjectTypeCollection reference if the previous one has been destroyed.
                            if (MainWindow.Instance.quickPropertyControl.CurrentObjects != objTypeCollection)
                            {
                                MainWindow.Instance.quickPropertyControl.CurrentObjects = objTypeCollection;
                            }

                            // Clearing the flag makes the ObjectTypes read on the next line build
                            // a fresh tree from the restored collection. The control must receive
                            // CurrentObjects and the new tree before it repopulates, applies
                            // overrides and redraws.
                            this.IsObjectTypeListCreated = false;
                            MainWindow.Instance.quickPropertyControl.CurrentObjectTree = tempItem.ObjectTypes;
                            MainWindow.Instance.quickPropertyControl.populateFromAllCuiFiles(isRolloverTooltip);
                            MainWindow.Instance.quickPropertyControl.updateObjectTypeCollectionTreeForOverrides();
                            MainWindow.Instance.UpdateObjectTypesView();
                            MainWindow.Instance.quickPropertyControl.DisplayGeneralProperties();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the target's contents with clones of every source object type, in source order.
        /// When either collection is null the target is left untouched, and an empty source leaves
        /// the target empty.
        /// </summary>
        protected void CloneObjectTypes(ObjectTypeCollection sources, ObjectTypeCollection targets)
        {
            if (null == targets || null == sources)
            {
                return;
            }

            targets.Clear();

            foreach (ObjectType otSource in sources)
            {
                targets.Clone(otSource, null);
            }
        }
    }
}
