/*
 * Hosts a Windows Forms property grid inside a WPF user control, fills it with a property bag
 * built from the selected customization element or section, and attaches edit validators to that
 * bag. SetProperties builds a PropertyBagWithObjects, makes every spec read-only for a read-only
 * section, and selects the bag in the grid. The grid's SelectedObjectsChanged then runs
 * propertyGridSelectedObjectsChanged, which looks at the bag's contents and subscribes only the
 * handlers that apply. Those handlers reject an edit by setting e.Invalid, which stops the bag
 * from writing the member. The current element and bag live in static properties, so every
 * instance shares them, and the reset-defaults button is recomputed after each selection and each
 * set.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region Namespaces
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security.Policy;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    #endregion

    /// <summary>
    /// Interaction logic for PropertyControl.xaml
    /// </summary>
    public partial class PropertyControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The only event this control raises is a ResetDefaults request carrying the bag's section
        /// and the element's ID.
        /// </summary>
        public delegate void EventDelegate(object from, PropertyEventArgs args);

        /// <summary>
        /// Only ever set to false within this class, in the constructor.
        /// </summary>
        internal bool HelpVisibleButtonHandlerAdded
        {
            get;
            private set;
        }

        /// <summary>
        /// These are static, so the last SetProperties call on any instance decides which element
        /// and bag the reset button and MarkDirtyAndUpdate act on.
        /// SetCustomizationSectionProperties sets CustElement to null.
        /// </summary>
        internal static CustomizationElement CustElement { get; private set; }
        internal static PropertyBag PropertyBag { get; private set; }

        public event EventDelegate EventHandler;

        #region Constructor
        public PropertyControl()
        {
            InitializeComponent();

            // Make the color of the lines between property names and property values match the application standard
            propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;

            // Property cells categorized by default
            propertyGrid.PropertySort = PropertySort.Categorized;

            // Adjust the ToolStrip display for DPI
            ToolStrip propertyGridToolStrip = propertyGrid.Controls.OfType<ToolStrip>().FirstOrDefault() as ToolStrip;
            if (propertyGridToolStrip != null)
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    double dpiScaleX = g.DpiX / 96.0;
                    double dpiScaleY = g.DpiY / 96.0;

                    // Scales the grid's toolbar by screen DPI over the 96 DPI baseline; at 144 DPI
                    // a 16x16 image size becomes 24x24 and the minimum height grows by 1.5 times.
                    propertyGridToolStrip.ImageScalingSize = new System.Drawing.Size((int)(dpiScaleX * propertyGridToolStrip.ImageScalingSize.Width), (int)(dpiScaleY * propertyGridToolStrip.ImageScalingSize.Height));
                    propertyGridToolStrip.MinimumSize = new System.Drawing.Size(0, (int)(dpiScaleY * propertyGridToolStrip.Size.Height));
                }
            }

            // We'll want some event handlers added to the bag when the bag is created
            propertyGrid.SelectedObjectsChanged += propertyGridSelectedObjectsChanged;

            buttonResetDefaults.Text = LocalResources.GetString("IDS_ResetDefaults");
            buttonResetDefaultsHost.ToolTip = LocalResources.GetString("IDS_ResetDefaultValueOfCommand");
            buttonResetDefaults.Click += buttonResetDefaultsClicked;
            HelpVisibleButtonHandlerAdded = false;
            // The button starts collapsed and disabled until UpdateResetDefaultsButton finds a
            // single MenuMacro selected.
            displayResetDefaultsButton(false, false);
            // Rebuilds the grid whenever Util reports that a property was updated elsewhere.
            Util.PropertyUpdated += propertyUpdated;
        }

        ~PropertyControl()
        {
            Util.PropertyUpdated -= propertyUpdated;
            buttonResetDefaults.Click -= buttonResetDefaultsClicked;
        }
        #endregion

        /// <summary>
        /// Sets up the value validation handlers of the bag.
        /// This event handler is triggered when a new bag is displayed in the property window.
        /// </summary>
        private void propertyGridSelectedObjectsChanged(object sender, System.EventArgs e)
        {
            if (propertyGrid.SelectedObject == null)
                return;

            // A selection that is not a PropertyBag gets no validators.
            PropertyBag bag = propertyGrid.SelectedObject as PropertyBag;
            if (bag == null)
                return;

            if (bag.BagContainsType(typeof(WorkspaceDockableWindow)))
            {
                bag.AfterSetValue -= WSESWAfterSetValue;
                bag.BeforeSetValue -= WSESWBeforeSetValue;
                bag.AfterSetValue += WSESWAfterSetValue;
                bag.BeforeSetValue += WSESWBeforeSetValue;
            }
            if (bag.BagContainsType(typeof(ScreenMenu)))
            {
                bag.BeforeSetValue -= ScreenMenuLinesBeforeSetValue;
                bag.BeforeSetValue += ScreenMenuLinesBeforeSetValue;
            }
            if (bag.BagContainsType(typeof(TabletMenu)))
            {
                bag.BeforeSetValue -= TabletMenuLinesBeforeSetValue;
                bag.BeforeSetValue += TabletMenuLinesBeforeSetValue;
            }
            if (bag.BagContainsType(typeof(Workspace)))
            {
                bag.BeforeSetValue -= WorkspaceBeforeSetValue;
                bag.SetValue -= WorkspaceSetValue;
                bag.BeforeSetValue += WorkspaceBeforeSetValue;
                bag.SetValue += WorkspaceSetValue;

                // For a workspace, the ScreenMenus spec is removed from the bag, so it is never
                // shown or edited in the grid.
                PropertySpec screenMenuProperty = bag.Properties.GetProperty("ScreenMenus");
                if (screenMenuProperty != null)
                    bag.Properties.Remove(screenMenuProperty);
            }

            // Add event handler if any of the possible positive integer properties exists and is not read-only.
            // First, we set up a string array for all the possible properties.
            // Second, we find out if any of these properties exists in all properties of properties bag.
            // Then, if exists, we check on the read-only status. 
            // If none are found to meet these criteria, IndexOfMemberName returns -1 and MemberName is not accessed. 
            string[] possibleProperties = { "StartLine", "XCoordinate", "YCoordinate", "Height", "Width", "Columns", "Rows" };

            for (int i = 0; i < possibleProperties.Length; i++)
            {
                int indexWanted = bag.Properties.IndexOfMemberName(possibleProperties[i]);
                // One shared handler covers all seven names, so it is added at most once even when
                // several are editable. The handler re-checks the member name itself.
                if (-1 < indexWanted && !bag.Properties[indexWanted].ReadOnly)
                {
                    bag.BeforeSetValue -= positiveIntegerBeforeSetValue;
                    bag.BeforeSetValue += positiveIntegerBeforeSetValue;
                    break;
                }
            }

            // Add event handler for UIDs (ElementIDs), but only for those that aren't read-only.
            int indexOfElementID = bag.Properties.IndexOfMemberName("ElementID");
            // The ElementID and Name validators are attached only when those specs are editable.
            if (indexOfElementID >= 0 && !bag.Properties[indexOfElementID].ReadOnly)
            {
                bag.BeforeSetValue -= UIDBeforeSetValue;
                bag.BeforeSetValue += UIDBeforeSetValue;
            }
            int indexOfName = bag.Properties.IndexOfMemberName("Name");
            if (indexOfName >= 0 && !bag.Properties[indexOfName].ReadOnly)
            {
                bag.BeforeSetValue -= NameBeforeSetValue;
                bag.BeforeSetValue += NameBeforeSetValue;
            }
        }

        /// <summary>
        /// Enable or disable the corresponding property based on user selection. 
        /// </summary>
        private void WSESWAfterSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = e.Property as PropertySpecWithMemberName;
            if (property != null && property.MemberName == "UseTransparency")
            {
                YesNoIgnoreToggle propertyValue = (YesNoIgnoreToggle)e.Value;
                PropertySpec member = e.Bag.Properties.GetProperty("TransparencyAmount");
                if (member != null)
                {
                    // Only Yes unlocks TransparencyAmount; No and Ignore make it read-only.
                    // Selecting the bag again makes the grid rebuild its rows, so the new
                    // read-only state shows.
                    member.ReadOnly = (propertyValue == YesNoIgnoreToggle.Yes) ? false : true;
                    PropertyBag bag = e.Bag;
                    propertyGrid.SelectedObject = bag;
                }
            }
        }

        //在修改组的值前调用
        private void WSESWBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = e.Property as PropertySpecWithMemberName;
            if (property != null && property.MemberName == "TransparencyAmount")
            {
                int propertyValue = 0;
                if (e.Value is int)
                {
                    propertyValue = (int)e.Value;
                }
                else
                {
                    try
                    {
                        propertyValue = (int)e.Value;
                    }
                    catch
                    {
                        e.Invalid = true;
                    }
                }

                // Accepts 0 to 100 inclusive; -1 or 101 is rejected, and the range alert is
                // formatted with 0 and 100. A non-int value is rejected by the failed cast, but
                // propertyValue stays 0 and passes this test, so no alert is shown for it.
                if (propertyValue < 0 || propertyValue > 100)
                {
                    e.Invalid = true;

                    string strAlert = LocalResources.GetString("IDS_ValueRange");
                    MainWindow.ShowAlert(string.Format(strAlert, "0", "100"));
                }
            }
        }

        private void ScreenMenuLinesBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = e.Property as PropertySpecWithMemberName;
            if (property != null && property.MemberName == "NumLines")
            {
                int propertyValue = 0;
                if (e.Value is int)
                {
                    propertyValue = (int)e.Value;
                }
                else
                {
                    try
                    {
                        propertyValue = (int)e.Value;
                    }
                    catch
                    {
                        e.Invalid = true;
                    }
                }
                // NumLines accepts 0 to 200 inclusive; anything else is rejected without an alert,
                // and the bag skips the write.
                if (propertyValue < 0 || propertyValue > 200)
                {
                    e.Invalid = true;
                }
            }
        }

        private void TabletMenuLinesBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = e.Property as PropertySpecWithMemberName;
            if (property != null && (property.MemberName == "Rows" || property.MemberName == "Columns"))
            {
                int propertyValue = 0;
                if (e.Value is int)
                {
                    propertyValue = (int)e.Value;
                }
                else
                {
                    try
                    {
                        propertyValue = (int)e.Value;
                    }
                    catch
                    {
                        e.Invalid = true;
                        return;
                    }
                }

                // The other dimension comes from the static CustElement, not from the bag, so this
                // check depends on that element being the tablet menu under edit.
                TabletMenu tm = CustElement as TabletMenu;
                if (tm == null)
                    return;
                // check the range of rows and columns
                double totalElement = .0;
                int totalArea = 0;
                // An unchanged value returns without any check. Otherwise the candidate product
                // uses the other current dimension.
                if (property.MemberName == "Rows" && tm.Rows != propertyValue)
                {
                    totalElement = (double)propertyValue * (double)tm.Columns;
                    totalArea = propertyValue * tm.Columns;
                }
                else if (property.MemberName == "Columns" && tm.Columns != propertyValue)
                {
                    totalElement = (double)propertyValue * (double)tm.Rows;
                    totalArea = propertyValue * tm.Rows;
                }
                else
                    return;

                // The double product catches sizes above 32,766 even where the int product would
                // overflow. For example, Rows 200 with Columns 200 gives 40,000, which is rejected
                // with this alert.
                if (totalElement > 32766)
                {      
                    string strAlert = string.Format("Product of rows and columns (rows * columns) cannot exceed 32,766.");
                    MainWindow.ShowAlert(strAlert);
                    e.Invalid = true;
                    return;
                }

                // A shrink is rejected, without an alert, only when the new area is below both
                // TabletArea and the current item count. For example, Rows 3 to 2 with 4 columns
                // gives 8, rejected only if both exceed 8.
                if (totalArea < tm.TabletArea && totalArea < tm.TabletMenuItems.Count)
                {
                    e.Invalid = true;
                }
            }
        }

        private void WorkspaceBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = e.Property as PropertySpecWithMemberName;
            if (property != null && property.MemberName == "Name")
            {
                string propertyValue = e.Value as string;
                // Non-string values pass through without validation.
                if (propertyValue == null)
                {
                    return;
                }

                // Names are checked trimmed, and an all-blank name is rejected.
                propertyValue = propertyValue.Trim();
                if (propertyValue.Length == 0)
                {
                    e.Invalid = true;
                    return;
                }

                Workspace currentWorkspace = (e.Bag.TreeViewItem != null) ? e.Bag.TreeViewItem.Tag as Workspace : null;
                // Renaming to the current name, ignoring case, is allowed, so a case-only change
                // does not count as a duplicate. Any other existing workspace name in the section
                // is rejected, with no alert.
                string currentName = (currentWorkspace != null) ? currentWorkspace.Name : string.Empty;

                // Custom code to check for uniqueness
                if ((string.Compare(propertyValue, currentName, true, CultureInfo.InvariantCulture) != 0) 
                    && CUITVItem.workspaceExists(propertyValue, e.Bag.CustSection)) 
                {
                    e.Invalid = true;
                    return;
                }
				
			  // Names containing any listed character, or longer than 255 characters, are rejected
			  // with the rename alert.
			  if (propertyValue.IndexOfAny(new char[] { '<', '>', '/', '\\', '"', ':', ';', '?', '*', '|', ',', '=','`' }) != -1 || propertyValue.Length > 255)
                {
                    MainWindow.ShowAlert(LocalResources.GetString("ID_CUI_RENAMEWSPACE_MESSAGE"));
                    e.Invalid = true;
                }
            }
        }

        // Always called after validation occurs, but before the object is set.
        private void WorkspaceSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = e.Property as PropertySpecWithMemberName;
            if (property != null && property.MemberName == "Name")
            {
                if (e.Bag.TreeViewItem != null)
                {
                    Workspace workspace = e.Bag.TreeViewItem.Tag as Workspace;
                    if (workspace != null)
                    {
                        string newName = e.Value as string;
                        // The trimmed name goes back into e.Value, so the stored name matches the
                        // config rename. renameWorkspaceConfig gets the old name because the
                        // member has not changed yet.
                        e.Value = newName = newName.Trim();
                        e.Bag.CustSection.renameWorkspaceConfig(workspace.Name, newName);
                    }
                }
            }
        }

        private void positiveIntegerBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberName property = (PropertySpecWithMemberName)e.Property;

            // These seven names must match the list in propertyGridSelectedObjectsChanged; a name
            // in only one list is either never checked or never gets the handler.
            string[] possibleProperties = { "StartLine", "XCoordinate", "YCoordinate", "Height", "Width", "Columns", "Rows" };

            bool containsProperty = false;
            for (int i = 0; i < possibleProperties.Length; i++)
            {
                if (possibleProperties[i] == property.MemberName)
                {
                    containsProperty = true;
                }
            }
            if (!containsProperty) return;

            int propertyValue = -1;
            if (e.Value is int)
            {
                propertyValue = (int)e.Value;
            }
            else
            {
                try
                {
                    propertyValue = (int)e.Value;
                }
                catch
                {
                    e.Invalid = true;
                    MainWindow.ShowAlert(LocalResources.GetString("ID_DLG0015"));
                    return;
                }
            }

            // Zero passes and only negatives are rejected, so the rule is non-negative rather than
            // strictly positive.
            if (propertyValue < 0)
            {
                e.Invalid = true;
                MainWindow.ShowAlert(LocalResources.GetString("ID_DLG0016")); 
            }
        }

        private void UIDBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberNameAndObject property = (PropertySpecWithMemberNameAndObject)e.Property;

            if (property.MemberName == "ElementID")
            {
                // LookupElement finds whichever element in the same section already uses the ID.
                // The edit is rejected, with no alert, only when that is a different object, so an
                // element may keep its own ID.
                object check = ((ElementBase)(CustomizationElement)property.Obj).CustomizationSection.LookupElement((string)e.Value);
                if ((check != null) && (property.Obj != check))
                {
                    e.Invalid = true;
                }
            }
        }

        // This method is called when the Name property of a PropertyBag must be verified.
        // 'Verified' means that the new name must not be already in the set of names that are immediate
        // children of the target's parent.
        private void NameBeforeSetValue(object sender, PropertySpecEventArgs e)
        {
            PropertySpecWithMemberNameAndObject property = (PropertySpecWithMemberNameAndObject)e.Property;
            if (property.MemberName == "Name")
            {
                // The trimmed value must be free among elements of the same kind in the menu
                // group: panels, tool panels, pop menus and toolbars each check their own
                // collection, and other types are not checked here.
                string value = e.Value as string;
                value = value.Trim();
                if (e.Bag.TreeViewItem != null)
                {
                    string oldName = e.Bag.TreeViewItem.TreeView.getElementName(e.Bag.TreeViewItem);
                    String strMsg = LocalResources.GetString("IDS_RenamedTo");
                    if (property.Obj is Panel)
                    {
                        if (!e.Bag.CustSection.MenuGroup.DashboardPanelSet.Panels.IsNameFree(value))
                        {
                            e.Invalid = true;
                            strMsg = string.Format(strMsg, oldName, value);
                        }
                    }
                    else if (property.Obj is ToolPanel)
                    {
                        if (!e.Bag.CustSection.MenuGroup.ToolPanels.IsNameFree(value))
                        {
                            e.Invalid = true;
                            strMsg = string.Format(strMsg, oldName, value);
                        }
                    }
                    else if (property.Obj is PopMenu)
                    {
                        if (!e.Bag.CustSection.MenuGroup.PopMenus.IsNameFree(value))
                        {
                            e.Invalid = true;
                            strMsg = string.Format(strMsg, oldName, value);
                        }
                    }
                    else if (property.Obj is Toolbar)
                    {
                        if (!e.Bag.CustSection.MenuGroup.Toolbars.IsNameFree(value))
                        {
                            e.Invalid = true;
                            strMsg = string.Format(strMsg, oldName, value);
                        }
                    }
                    // e.Invalid may already have been set by an earlier handler such as
                    // WorkspaceBeforeSetValue. Excluding workspaces keeps this handler from adding
                    // a second alert. On success, the trimmed value is stored.
                    if (e.Invalid && !(property.Obj is Workspace))
                    {
                        MainWindow.ShowAlert(strMsg);
                    }
                    else
                        e.Value = value;
                }
                else
                {
                    // Without a tree item there is no old name to report, so the value is only
                    // trimmed.
                    e.Value = value;
                }
            }
            else if (property.Obj is RibbonItem && property.MemberName == "KeyTip")
            {
                string value = e.Value as string;

                // Key tips longer than three characters are cut instead of rejected; ABCD becomes
                // ABC.
                if (value.Length > 3)
                {
                    e.Value = value.Remove(3);
                }
            }
            else if ("MacroAlia" == property.MemberName)
            {
                // The shortcut is upper-cased and trimmed, and that form is both checked and
                // stored. Checks run in order: length, characters, an existing alias under the
                // same parent, then the ribbon engine's duplicate test. The first failure shows a
                // warning and stops.
                string value = e.Value as string;
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.ToUpper();
                }
                value = value.Trim();
                e.Value = value;

                string strMsg = LocalResources.GetString("ID_COMMAND_SHORTCUT");

                // 63 characters pass and 64 are rejected.
                if (value.Length > 63)
                {
                    string strMessage = LocalResources.GetString("ID_STRING_LENGTH_OUT");
                    MessageBoxResult boxResult = System.Windows.MessageBox.Show(MainWindow.Instance, strMessage, strMsg, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    e.Invalid = true;
                    return;
                }

                if (value.IndexOfAny(new char[] { '<', '>', '/', '\\', '"', ':', ';', '?', '*', '|', ',', '=', '`', ' ' }) != -1)
                {
                    string strMessage = LocalResources.GetString("ID_INVALID_CHARACTERS");
                    MessageBoxResult boxResult = System.Windows.MessageBox.Show(MainWindow.Instance, strMessage, strMsg, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    e.Invalid = true;
                    return;
                }

                MenuMacro currentMacro = null;

                Macro op = property.Obj as Macro;
                // parentElementId is null when the object is not a Macro or has no parent.
                string parentElementId = op != null ? (op.Parent != null ? op.Parent.ElementID : null) : null;

                bool ret = Document.isMarcoAliaExisted(value, parentElementId, out currentMacro);

                if (ret)
                {
                    // A true result with no macro attached does not count as a clash.
                    if(currentMacro?.macro != null)
                    {
                        strMsg = LocalResources.GetString("ID_SHORTCUT_REPEAT");
                        strMsg = string.Format(strMsg, currentMacro.macro.Name);
                        MessageBoxResult boxResult = System.Windows.MessageBox.Show(MainWindow.Instance, strMsg, LocalResources.GetString("ID_COMMAND_SHORTCUT"), MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                        e.Invalid = true;
                        return;
                    }
                }

                int result = EvnoTec.ZaldeLix.Windows.Data.RibbonUpdataEngine.Instance().isMacroAliasNameDuplicate(value);
                // A result of 5 selects the alias-repeat message and any other nonzero result the
                // name-repeat message; both are formatted with the new shortcut.
                if (result != 0)
                {
                    if (5 == result)
                    {
                        strMsg = LocalResources.GetString("ID_ALIAS_REPEAT");
                    }
                    else
                    {
                        strMsg = LocalResources.GetString("ID_NAME_REPEAT");
                    }

                    strMsg = string.Format(strMsg,value);
                    MessageBoxResult boxResult = System.Windows.MessageBox.Show(MainWindow.Instance, strMsg, LocalResources.GetString("ID_COMMAND_SHORTCUT"), MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    e.Invalid = true;
                    return;
                }
            }
        }

        private void buttonResetDefaultsClicked(object sender, System.EventArgs e)
        {
            triggerResetDefaultsEvent();
        }

        private bool triggerResetDefaultsEvent()
        {
            // The event is raised only when the button is visible and enabled and CustElement is
            // set, so a section selection never raises it. The return value reports only the
            // button state.
            bool cmdExecuted = buttonResetDefaults.Visible && buttonResetDefaults.Enabled;

            if (cmdExecuted)
            {
                CustomizationElement element = CustElement as CustomizationElement;
                if(element != null)
                    OnEvent(new PropertyEventArgs(PropertyEventAction.ResetDefaults,  PropertyBag.CustSection, element.ElementID));
            }
            return cmdExecuted;
        }

        protected virtual void OnEvent(PropertyEventArgs args)
        {
            if (EventHandler != null)
                EventHandler(this, args);
        }

        private void displayResetDefaultsButton(bool visible, bool enabled)
        {
            buttonResetDefaults.Enabled = enabled;
            // Visibility is set on the WPF host rather than on the hosted button, and Collapsed
            // also frees the Auto-sized row.
            buttonResetDefaultsHost.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public void Refresh()
        {
            propertyGrid?.Refresh();
            UpdateResetDefaultsButton();
        }

        #region Property Grid

        public void Clear()
        {
            if (propertyGrid == null)
                return;

            propertyGrid.SelectedObject = null;
        }
        private void UpdateResetDefaultsButton()
        {
            bool visible = false;
            bool enabled = false;

            // The button is shown only for a single selected MenuMacro, and enabled only when
            // isCitizenZ and isModified both hold; every other selection hides it.
            if (propertyGrid?.SelectedObjects?.Length == 1 
                && CustElement is MenuMacro customItem)
            {
                visible = true;
                enabled = customItem.isCitizenZ() && customItem.isModified();
            }

            displayResetDefaultsButton(visible, enabled);
        }

        public void SetProperties(CustomizationElement custElement, CUITVItem treeViewItem)
        {
            CustElement = custElement;
            // The bag is filled and locked before it is selected, so the selection handler sees
            // the final read-only flags when it picks validators. AfterSetValue is hooked
            // afterwards so the reset button updates after each edit.
            PropertyBag = new PropertyBagWithObjects(custElement.CustomizationSection);
            custElement.FillPropertyBag(PropertyBag);

            if (custElement.CustomizationSection.ReadOnly)
            {
                foreach (PropertySpec prop in PropertyBag.Properties)
                    prop.ReadOnly = true;
            }

            PropertyBag.SetCurrentTreeViewItem(treeViewItem);
            SetProperties(PropertyBag);
            PropertyBag.AfterSetValue += BagOnAfterSetValue;
            UpdateResetDefaultsButton();
        }

        public void SetProperties(PropertyBag propertyBag)
        {
            propertyGrid.Visible = true;
            // Assigning SelectedObject raises SelectedObjectsChanged, which attaches the
            // validators. This overload also replaces the static bag, so bags from the refresh
            // handlers become current too.
            propertyGrid.SelectedObject = PropertyBag = propertyBag;

            // With no default property, every category is collapsed and then expanded, so all of
            // them show open.
            if (PropertyBag.DefaultProperty == null || PropertyBag.DefaultProperty.Length == 0)
            {
                propertyGrid.CollapseAllGridItems();
                propertyGrid.ExpandAllGridItems();
            }
        }

        private void BagOnAfterSetValue(object sender, PropertySpecEventArgs e)
        {
            UpdateResetDefaultsButton();
        }

        public void SetCustomizationSectionProperties(CustomizationSection custSection, CUITVItem item)
        {
            CustElement = null;
            PropertyBag = new PropertyBagWithObjects(custSection);
            custSection.FillPropertyBag(PropertyBag);

            // An unresolved CUI file is also shown read-only.
            if (custSection.ReadOnly || item.ItemType.Equals(TreeViewItemType.UnresolvedCUIFile))
            {
                foreach (PropertySpec prop in PropertyBag.Properties)
                    prop.ReadOnly = true;
            }

            PropertyBag.SetCurrentTreeViewItem(item);
            SetProperties(PropertyBag);
            PropertyBag.AfterSetValue += BagOnAfterSetValue;
            UpdateResetDefaultsButton();
        }

        public void wSToolbarChangedRefresh(object sender, WSToolbarChangedEventArgs e)
        {
            // Rebuilds and selects a bag for the changed toolbar. Unlike the SetProperties
            // overloads above, it sets no tree item, adds no after-set hook and leaves CustElement
            // unchanged.
            PropertyBag bag = new PropertyBagWithObjects(e.WorkspaceToolbarChanged.CustomizationSection);
            ((CustomizationElement)e.WorkspaceToolbarChanged).FillPropertyBag(bag);
            SetProperties(bag);
        }

        internal void propertyUpdated(object sender, PropertyUpdatedEventArgs e)
        {
            // Same rebuild as wSToolbarChangedRefresh, for the object reported by
            // Util.PropertyUpdated.
            PropertyBag bag = new PropertyBagWithObjects(e.PropertyUpdated.CustomizationSection);
            e.PropertyUpdated.FillPropertyBag(bag);
            if (e.PropertyUpdated.CustomizationSection.ReadOnly)
            {
                foreach (PropertySpec prop in bag.Properties)
                    prop.ReadOnly = true;
            }
            SetProperties(bag);
        }

        public static void MarkDirtyAndUpdate()
        {
            // Acts on the last bag and element shown by any instance; CustElement is null after a
            // section was selected.
            PropertyBag.markDirtyAndUpdate(CustElement);
        }

        #endregion
    }
}
