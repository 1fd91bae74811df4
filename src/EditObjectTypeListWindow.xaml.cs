/*
 * The quick-properties "edit object type list" dialog. It lists the drawing classes of
 * EditObjectTypeCollectionTree.CUIObjectTypeTree, which the caller fills after creating the window
 * and before showing it, with a check box each and their subtypes below them; what the edited
 * collection holds starts checked. OK brings the collection in line with the checks (a checked
 * type or subtype it lacks is added with the general settings, an unchecked one it has is
 * removed) and refreshes the main window's object type view; Cancel changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Chooses the object types of a quick-properties or rollover-tooltip list.
    /// </summary>
    public partial class EditObjectTypeListWindow : Window
    {
        private ObjectTypeCollection mObjectTypes;

        /// <summary>
        /// Set while a check box's change is passed on to its parent or subtypes, so that those
        /// changes are not passed on again.
        /// </summary>
        private bool mUpdatingChecks;

        public EditObjectTypeListWindow(ObjectTypeCollection objectTypes)
        {
            InitializeComponent();
            mObjectTypes = objectTypes;
            Title = LocalResources.GetString("IDS_EditObjectTypeList");
            label.Text = LocalResources.GetString("IDS_SelectObjectTypes");
            okButton.Content = LocalResources.GetString("IDS_OK");
            cancelButton.Content = LocalResources.GetString("ID_CUI3428");//(取消)
            // The rows are built on Loaded, because the caller fills the type list only after
            // this constructor.
            Loaded += editObjectTypeListWindowLoaded;
        }

        private void editObjectTypeListWindowLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= editObjectTypeListWindowLoaded;
            objectTypeTreeView.Items.Clear();
            foreach (CUIObjectType objectType in EditObjectTypeCollectionTree.CUIObjectTypeTree)
            {
                // A type the collection keeps hidden (the general one) is not offered, so it
                // cannot be removed here.
                if (mObjectTypes?.FindWithName(objectType.ClassName)?.IsVisible == false)
                {
                    continue;
                }
                // Count is above 0 for a class the collection holds, and a held subtype is
                // Disabled.
                TreeViewItem typeItem = newItem(objectType, objectType.DisplayName, objectType.Count > 0);
                foreach (CUIObjectSubType subType in objectType.SubTypes)
                {
                    typeItem.Items.Add(newItem(subType, subType.DisplayName, CUIObjectSubType.ObjectState.Disabled == subType.State));
                }
                objectTypeTreeView.Items.Add(typeItem);
            }
        }

        /// <summary>
        /// A row whose Tag is the CUIObjectType or CUIObjectSubType and whose header is its check
        /// box; the check box's Tag is the row.
        /// </summary>
        private TreeViewItem newItem(object tag, string displayName, bool isChecked)
        {
            TreeViewItem item = new TreeViewItem();
            item.Tag = tag;
            CheckBox checkBox = new CheckBox();
            checkBox.Content = displayName;
            checkBox.IsChecked = isChecked;
            checkBox.Tag = item;
            checkBox.Checked += checkBoxCheckedChanged;
            checkBox.Unchecked += checkBoxCheckedChanged;
            item.Header = checkBox;
            return item;
        }

        private static bool isChecked(TreeViewItem item)
        {
            return (item?.Header as CheckBox)?.IsChecked == true;
        }

        private static void setChecked(TreeViewItem item, bool value)
        {
            CheckBox checkBox = item?.Header as CheckBox;
            if (checkBox != null)
            {
                checkBox.IsChecked = value;
            }
        }

        /// <summary>
        /// A type's check goes to all its subtypes; a subtype's check makes its type checked
        /// while any of the type's subtypes is.
        /// </summary>
        private void checkBoxCheckedChanged(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (sender as CheckBox)?.Tag as TreeViewItem;
            if (mUpdatingChecks || item == null)
            {
                return;
            }
            mUpdatingChecks = true;
            try
            {
                if (item.Tag is CUIObjectType)
                {
                    foreach (TreeViewItem subItem in item.Items)
                    {
                        setChecked(subItem, isChecked(item));
                    }
                }
                else
                {
                    TreeViewItem typeItem = item.Parent as TreeViewItem;
                    bool anyChecked = false;
                    foreach (TreeViewItem subItem in typeItem.Items)
                    {
                        anyChecked |= isChecked(subItem);
                    }
                    setChecked(typeItem, anyChecked);
                }
            }
            finally
            {
                mUpdatingChecks = false;
            }
        }

        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            if (mObjectTypes?.Owner != null)
            {
                foreach (TreeViewItem typeItem in objectTypeTreeView.Items)
                {
                    applyObjectType(typeItem);
                }
                QuickPropertyUtil.SortByDisplayName(mObjectTypes);
                MainWindow.Instance?.UpdateObjectTypesView();
            }
            Close();
        }

        /// <summary>
        /// Adds or removes the row's type, and then its subtypes, as they are checked. A new type
        /// goes to the list of the owner that the edited collection is (rollover tooltips or quick
        /// properties).
        /// </summary>
        private void applyObjectType(TreeViewItem typeItem)
        {
            CUIObjectType cuiObjectType = typeItem.Tag as CUIObjectType;
            if (cuiObjectType == null)
            {
                return;
            }
            ObjectType objectType = mObjectTypes.FindWithName(cuiObjectType.ClassName);
            if (!isChecked(typeItem))
            {
                if (objectType != null)
                {
                    mObjectTypes.Remove(objectType);
                }
                return;
            }

            MenuGroup owner = mObjectTypes.Owner;
            if (objectType == null)
            {
                objectType = new ObjectType(owner, cuiObjectType.ClassName, cuiObjectType.DisplayName, owner.RolloverTooltipObjectTypes == mObjectTypes);
                QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(objectType, mObjectTypes);
            }

            bool subtypesChanged = false;
            foreach (TreeViewItem subItem in typeItem.Items)
            {
                CUIObjectSubType cuiSubType = subItem.Tag as CUIObjectSubType;
                if (cuiSubType == null)
                {
                    continue;
                }
                ObjectSubtype subtype = objectType.SubtypeList.Find(s => s.GUID == cuiSubType.GUID);
                if (isChecked(subItem) && subtype == null)
                {
                    subtype = new ObjectSubtype(owner, cuiSubType.ClassName, cuiSubType.DisplayName, cuiSubType.GUID, objectType);
                    objectType.SubtypeList.Add(subtype);
                    QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(subtype, mObjectTypes);
                    subtypesChanged = true;
                }
                else if (!isChecked(subItem) && subtype != null)
                {
                    objectType.SubtypeList.Remove(subtype);
                    subtypesChanged = true;
                }
            }
            // The subtype list is a plain list, so its changes flag the file modified here.
            if (subtypesChanged)
            {
                objectType.SetIsModified();
            }
        }

        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Escape closes the dialog as Cancel does.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (Key.Escape == e?.Key)
            {
                Close();
                e.Handled = true;
            }
        }
    }
}
