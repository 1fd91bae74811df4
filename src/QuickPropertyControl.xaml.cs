/*
 * Drives a two-pane editor that chooses which object types, subtypes and properties appear in
 * quick-properties panels or rollover tooltips. populateFromAllCuiFiles first fills
 * AllLoadedCUIXsObjectTypeList from the main customization section and then from each ordered
 * partial section. It then builds each type's property categories by creating a temporary entity
 * in a scratch Database and carrying the saved check states over to the freshly read categories.
 * Override checks scan that list from its end, so the last-loaded definition of a class wins. The
 * left tree shows ObjectTypesView, a filtered view over CurrentObjects, and the right tree shows
 * ObjectPropsToDisplay; every command that changes selections or membership rebuilds the view so
 * the zero-selection and conflict icons are recomputed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.EditorInput;
using EvnoTec.ZaldeLix.Internal;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;
using EvnoTec.ZaldeLix.Ribbon;
using EvnoTec.ZaldeLix.Runtime;
using EvnoTec.ZaldeLix.ApplicationServices.Core;
using EvnoTec.ZaldeLix.ApplicationServices;

namespace EvnoTec.ZaldeLix.Customization
{
	public partial class QuickPropertyControl : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Registered with Inherits so descendants can read it; the left tree binds to it through a
		/// RelativeSource, and only UpdateObjectTypesView replaces it.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ObjectTypesViewProperty = System.Windows.DependencyProperty.Register("ObjectTypesView", typeof(System.ComponentModel.ICollectionView), typeof(QuickPropertyControl), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.AffectsMeasure | System.Windows.FrameworkPropertyMetadataOptions.AffectsArrange | System.Windows.FrameworkPropertyMetadataOptions.AffectsParentMeasure | System.Windows.FrameworkPropertyMetadataOptions.AffectsParentArrange | System.Windows.FrameworkPropertyMetadataOptions.Inherits, null));

		/// <summary>
		/// Holds the categories listed in the right tree; setting null empties that tree.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ObjectPropsToDisplayProperty = System.Windows.DependencyProperty.Register("ObjectPropsToDisplay", typeof(PropertyCollection), typeof(QuickPropertyControl), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.AffectsMeasure | System.Windows.FrameworkPropertyMetadataOptions.AffectsArrange | System.Windows.FrameworkPropertyMetadataOptions.AffectsParentMeasure | System.Windows.FrameworkPropertyMetadataOptions.AffectsParentArrange | System.Windows.FrameworkPropertyMetadataOptions.Inherits, null));

		/// <summary>
		/// Created once when the type initializes; the object type template shows this image when
		/// isAnyPropertySelected is false.
		/// </summary>
		public static System.Windows.Media.ImageSource ImageZeroProperties = RibbonUtil.GetImageSource(null, null, "ZWRC_CUIZEROQPSEL", false, default(RibbonUtil.ImageColorTheme), false);

		/// <summary>
		/// Shown by the object type template when isOverridden is true.
		/// </summary>
		public static System.Windows.Media.ImageSource ImageConflictProperties = RibbonUtil.GetImageSource(null, null, "ZWRC_CUIWARNING", false, default(RibbonUtil.ImageColorTheme), false);

		public static System.Windows.Media.ImageSource ImageEditObject = RibbonUtil.GetImageSource(null, null, "ZWRC_CUIEDITOBJ", false, default(RibbonUtil.ImageColorTheme), false);

		/// <summary>
		/// DisplayGeneralProperties and commandRemoveObjectType read this field directly and cast
		/// it to MenuGroupItemsCollection to reach its owning menu group.
		/// </summary>
		private ObjectTypeCollection mCurrentObjects;

		/// <summary>
		/// Passed to ClassIsVetoed while categories are built, so the veto rule follows whichever
		/// mode was last loaded.
		/// </summary>
		private bool mIsRolloverToolTip = true;

		/// <summary>
		/// Raised by OnPropertyChanged for CurrentObjects and IsRolloverToolTip.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Walked only by the parameterless updateObjectTypeCollectionTreeForOverrides.
		/// </summary>
		public ObjectTypeCollectionTree CurrentObjectTree { get; set; }

		/// <summary>
		/// Holds ObjectType items in load order: the main section first, then partial sections in
		/// the order getOrderedPartialCUIs returns. Backward scans over it therefore treat later
		/// entries as the ones that win.
		/// </summary>
		public System.Collections.ArrayList AllLoadedCUIXsObjectTypeList { get; set; }

		public ObjectTypeCollection CurrentObjects
		{
			get
			{
				return this.mCurrentObjects;
			}
			set
			{
				this.mCurrentObjects = value;
				// Notifies even when the same collection is assigned again, but the tree changes
				// only after UpdateObjectTypesView runs.
				this.OnPropertyChanged("CurrentObjects");
			}
		}

		public System.ComponentModel.ICollectionView ObjectTypesView
		{
			get
			{
				return (System.ComponentModel.ICollectionView)base.GetValue(QuickPropertyControl.ObjectTypesViewProperty);
			}
			set
			{
				base.SetValue(QuickPropertyControl.ObjectTypesViewProperty, value);
			}
		}

		public PropertyCollection ObjectPropsToDisplay
		{
			get
			{
				return (PropertyCollection)base.GetValue(QuickPropertyControl.ObjectPropsToDisplayProperty);
			}
			set
			{
				base.SetValue(QuickPropertyControl.ObjectPropsToDisplayProperty, value);
			}
		}

		public bool IsRolloverToolTip
		{
			get
			{
				return this.mIsRolloverToolTip;
			}
			set
			{
				// Notifies only on a real change.
				if (this.mIsRolloverToolTip != value)
				{
					this.mIsRolloverToolTip = value;
					this.OnPropertyChanged("IsRolloverToolTip");
				}
			}
		}

		public QuickPropertyControl()
		{
			// Created before InitializeComponent so handlers fired during loading never see a null
			// list.
			this.AllLoadedCUIXsObjectTypeList = new System.Collections.ArrayList();
			this.InitializeComponent();
			// The named elements exist only after InitializeComponent, so the localized captions
			// are assigned after it.
			this.generalButton.Content = LocalResources.GetString("ID_CUI4013");
			this.resetOverridesButton.Content = LocalResources.GetString("ID_CUI4014");
			this.resetOverridesText.Text = LocalResources.GetString("ID_CUI4015");
			this.removeObjectTypeMenuItem.Header = LocalResources.GetString("ID_CUI4016");
			this.editObjectTypeMenuItem.Header = LocalResources.GetString("ID_CUI4017");
			this.checkAllMenuItem.Header = LocalResources.GetString("ID_CUI4018");
			this.uncheckAllMenuItem.Header = LocalResources.GetString("ID_CUI4019");
			this.editObjectTypeListButtonTooltipTitle.Text = LocalResources.GetString("ID_CUI4020");
			this.editObjectTypeListButtonTooltipContent.Text = LocalResources.GetString("ID_CUI4023");
			this.generalButtonTooltipTitle.Text = LocalResources.GetString("ID_CUI4013");
			this.generalButtonTooltipContent.Text = LocalResources.GetString("ID_CUI4024");
			this.resetOverridesButtonTooltipTitle.Text = LocalResources.GetString("ID_CUI4014");
			this.resetOverridesButtonTooltipContent.Text = LocalResources.GetString("ID_CUI4026");
		}

		/// <summary>
		/// Rebuilds the loaded list for one mode. The main section goes in before the partial ones
		/// because override checks rely on that order.
		/// </summary>
		public void populateFromAllCuiFiles(bool bRolloverTooltips)
		{
			this.IsRolloverToolTip = bRolloverTooltips;
			this.AllLoadedCUIXsObjectTypeList.Clear();
			this.populateFromCuiFile(Document.MainCuiFile, bRolloverTooltips);
			foreach (CustomizationSection current in Document.getOrderedPartialCUIs(Document.MainCuiDoc))
			{
				this.populateFromCuiFile(current, bRolloverTooltips);
			}
			// IsParsing stays raised only while categories are built;
			// initAllCategoriesAndProperties catches its own exceptions, so the flag is always
			// lowered again.
			CustomizationSection.IsParsing = true;
			this.initAllCategoriesAndProperties();
			CustomizationSection.IsParsing = false;
		}

		/// <summary>
		/// Null sections are skipped. The flag chooses which of the menu group's two collections is
		/// read.
		/// </summary>
		private void populateFromCuiFile(CustomizationSection custSection, bool bRolloverTooltips)
		{
			if (custSection == null)
			{
				return;
			}
			MenuGroup menuGroup = custSection.MenuGroup;
			if (!bRolloverTooltips)
			{
				foreach (ObjectType objectType in menuGroup.QuickPropertiesObjectTypes)
				{
					// Stamps each type with the group name; updateObjectTypeForOverride later
					// copies this name onto the types that are overridden.
					objectType.OverrideMenuName = menuGroup.Name;
					this.AllLoadedCUIXsObjectTypeList.Add(objectType);
				}
			}
			else
			{
				foreach (ObjectType objectType in menuGroup.RolloverTooltipObjectTypes)
				{
					objectType.OverrideMenuName = menuGroup.Name;
					this.AllLoadedCUIXsObjectTypeList.Add(objectType);
				}
			}
		}

		/// <summary>
		/// Builds property categories for every loaded type. It returns quietly when the list is
		/// empty or when the AcDbPropertyFilterCustomizationPE class is not registered. A single
		/// scratch Database holds all the temporary entities.
		/// </summary>
		private void initAllCategoriesAndProperties()
		{
			if (this.AllLoadedCUIXsObjectTypeList == null || this.AllLoadedCUIXsObjectTypeList.Count == 0)
			{
				return;
			}
			// An exception ends the whole pass and is swallowed, so types not yet reached keep
			// uninitialized collections.
			Database database = null;
			try
			{
				database = new Database();
				RXClass propFilterCustomizationPE = SystemObjects.ClassDictionary.At("AcDbPropertyFilterCustomizationPE") as RXClass;
				if (null == propFilterCustomizationPE)
				{
					return;
				}
				int count = this.AllLoadedCUIXsObjectTypeList.Count;
				for (int i = 0; i < count; i++)
				{
					ObjectType objectType = this.AllLoadedCUIXsObjectTypeList[i] as ObjectType;
					if (objectType != null && !string.IsNullOrEmpty(objectType.ClassName))
					{
						// An external reference type is built from the block reference class; the
						// entity it creates is converted further down.
						RXClass rXClass = (string.Compare(objectType.ClassName, "AcDbExternalReference") == 0) ? (SystemObjects.ClassDictionary.At("AcDbBlockReference") as RXClass) : (SystemObjects.ClassDictionary.At(objectType.ClassName) as RXClass);
						// Skips classes that are missing, that QuickPropertyUtil.IsObjectType
						// rejects, or that are vetoed for the current mode.
						if (!(null == rXClass) && QuickPropertyUtil.IsObjectType(rXClass, propFilterCustomizationPE) && !ObjectPropertyManagerProperties.ClassIsVetoed(rXClass, this.IsRolloverToolTip))
						{
							// The general AcDbEntity type needs no temporary entity.
							// GetEntityProperties supplies its category, and this branch runs only
							// on the first pass because it requires Initialized to be false.
							if ("AcDbEntity" == objectType.ClassName)
							{
								if (objectType.SubtypeList != null && !objectType.PropCollection.Initialized)
								{
									ObjectPropertyCategory entityProperties = QuickPropertyUtil.GetEntityProperties(objectType);
									if (entityProperties != null && objectType.PropCollection != null)
									{
										foreach (ObjectPropertyCategory current in objectType.PropCollection)
										{
											// Only the first existing category whose categoryId
											// matches the supplied one gives up its states; the
											// break that follows stops the search.
											if (current != null && current.PropertyList != null && current.categoryId == entityProperties.categoryId)
											{
												foreach (ObjectProperty objectProperty in entityProperties.PropertyList)
												{
													if (objectProperty != null && objectProperty.Name != null)
													{
														foreach (ObjectProperty objectProperty2 in current.PropertyList)
														{
															// States are matched by property name, and the first
															// match wins.
															if (objectProperty2 != null && objectProperty2.Name != null && objectProperty2.Name == objectProperty.Name)
															{
																objectProperty.state = objectProperty2.state;
																break;
															}
														}
													}
												}
												break;
											}
										}
										// After the copy, the category at index 0 is dropped and
										// the collection is flagged so later passes leave it
										// alone.
										objectType.PropCollection.Initialized = true;
										objectType.PropCollection.RemoveAt(0);
									}
								}
							}
							else
							{
								if (objectType.SubtypeList != null && objectType.SubtypeList.Count > 0)
								{
									// GetSubtypes is queried again for each subtype, with fresh
									// collections each time. If it fails, the remaining subtypes
									// of this type are not processed.
									foreach (ObjectSubtype objectSubtype in objectType.SubtypeList)
									{
										StringCollection stringCollection = new StringCollection();
										StringCollection stringCollection2 = new StringCollection();
										if (!ObjectPropertyManagerProperties.GetSubtypes(rXClass, stringCollection, stringCollection2))
										{
											break;
										}
										int count2 = stringCollection.Count;
										for (int j = 0; j < count2; j++)
										{
											// The index of the matching GUID picks the solid to
											// create; a GUID found at the third position, for
											// example, leads to Create3DSolid(2, ...).
											if (objectSubtype.GUID.CompareTo(stringCollection[j]) == 0)
											{
												Entity entity = null;
												ObjectId objectId = QuickPropertyUtil.Create3DSolid(j, database, ref entity);
												this.initAllCategoriesAndProperties(rXClass, objectSubtype, objectId, entity);
												break;
											}
										}
									}
								}
								else
								{
									Entity entity2 = null;
									// Without subtypes, one temporary entity of the class stands
									// in for the type.
									ObjectId objectId2 = QuickPropertyUtil.CreateEntity(rXClass, database, ref entity2);
									// The conversion is attempted only when an entity was actually
									// created.
									if (!objectId2.IsNull && string.Compare(objectType.ClassName, "AcDbExternalReference") == 0)
									{
										ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(objectId2);
									}
									this.initAllCategoriesAndProperties(rXClass, objectType, objectId2, entity2);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (database != null)
				{
					database.Dispose();
				}
			}
		}

		/// <summary>
		/// Builds the categories for one type or subtype from its temporary entity. It returns
		/// unchanged when the id is invalid, the collection is missing or it is already
		/// initialized. If GetProperties fails or reports no categories, the collection stays
		/// uninitialized.
		/// </summary>
		private void initAllCategoriesAndProperties(RXClass rXClass, ObjectType objectType, ObjectId objectId, Entity entity)
		{
			if (!objectId.IsValid || objectType == null || objectType.PropCollection == null)
			{
				return;
			}
			if (objectType.PropCollection.Initialized)
			{
				return;
			}
			List<ObjectPropertyCategory> list = new List<ObjectPropertyCategory>();
			QuickPropertyObjectInfo quickPropertyObjectInfo = new QuickPropertyObjectInfo();
			if (!ObjectPropertyManagerProperties.GetProperties(objectId, quickPropertyObjectInfo) || quickPropertyObjectInfo.Categories.Count <= 0)
			{
				return;
			}
			quickPropertyObjectInfo.LocalName = QuickPropertyUtil.GetDisplayName(rXClass, objectId, entity);
			// Subtypes keep their own display name; only top-level types take the entity's local
			// name.
			if (!(objectType is ObjectSubtype))
			{
				objectType.DisplayName = quickPropertyObjectInfo.LocalName;
			}
			// Counted before any new category is built, so the backward loop below visits only the
			// categories that were already present.
			int num = objectType.PropCollection.Count;
			try
			{
				foreach (QuickPropertyCategoryInfo current in quickPropertyObjectInfo.Categories)
				{
					if (current != null && current.Properties != null && current.Properties.Count > 0)
					{
						ObjectPropertyCategory objectPropertyCategory = new ObjectPropertyCategory(objectType, current.Name, current.CategoryId);
						foreach (QuickPropertyInfo current2 in current.Properties)
						{
							ObjectProperty objectProperty = new ObjectProperty(objectPropertyCategory, current2.Name);
							// Dynamic properties are identified by GUID, others by dispid.
							if (current2.Dynamic)
							{
								objectProperty.guid = current2.Guid;
							}
							else
							{
								objectProperty.dispid = current2.Dispid;
							}
						}
						list.Add(objectPropertyCategory);
					}
				}
				// Walks backward so RemoveAt never shifts an index still to be visited. With num =
				// 3, indices 2, 1 and 0 are handled in turn. A saved category passes its states on
				// only when both categoryId and Name match, and each named one is removed whether
				// or not it matched.
				for (int i = num - 1; i >= 0; i--)
				{
					ObjectPropertyCategory objectPropertyCategory2 = objectType.PropCollection[i] as ObjectPropertyCategory;
					if (objectPropertyCategory2 != null && !string.IsNullOrEmpty(objectPropertyCategory2.Name))
					{
						foreach (ObjectPropertyCategory current3 in list)
						{
							if (current3 != null && current3.PropertyList != null && objectPropertyCategory2.categoryId == current3.categoryId && objectPropertyCategory2.Name.Equals(current3.Name))
							{
								foreach (ObjectProperty objectProperty2 in current3.PropertyList)
								{
									if (objectProperty2 != null && objectProperty2.Name != null && objectPropertyCategory2.PropertyList != null)
									{
										foreach (ObjectProperty objectProperty3 in objectPropertyCategory2.PropertyList)
										{
											if (objectProperty3 != null && objectProperty3.Name != null && objectProperty3.Name == objectProperty2.Name)
											{
												objectProperty2.state = objectProperty3.state;
												break;
											}
										}
									}
								}
								break;
							}
						}
						objectType.PropCollection.RemoveAt(i);
					}
				}
				// Reached only when the loop finishes; after an exception the flag stays false, so
				// a later pass tries again.
				objectType.PropCollection.Initialized = true;
			}
			catch (System.Exception)
			{
			}
		}

		public void updateObjectTypeCollectionTreeForOverrides()
		{
			foreach (ObjectType current in this.CurrentObjectTree)
			{
				this.updateObjectTypeForOverride(current);
			}
		}

		/// <summary>
		/// Same check as the parameterless version, but over a caller-supplied collection.
		/// </summary>
		public void updateObjectTypeCollectionTreeForOverrides(ObjectTypeCollection objectTypeCollection)
		{
			foreach (ObjectType current in objectTypeCollection)
			{
				this.updateObjectTypeForOverride(current);
			}
		}

		/// <summary>
		/// Decides whether a later-loaded section redefines this type. Without subtypes, the newest
		/// entry with the same class decides: if it is this very object, the type is not
		/// overridden; if not, it is overridden and takes that entry's menu name. With subtypes,
		/// each pending subtype is resolved by GUID against entries from newest to oldest. For
		/// example, if a partial section redefines both subtypes A and B with its own instances,
		/// both get flagged, num2 reaches 2, and the parent is overridden under that section's
		/// name.
		/// </summary>
		public void updateObjectTypeForOverride(ObjectType objectType)
		{
			int count = this.AllLoadedCUIXsObjectTypeList.Count;
			bool flag = false;
			bool flag2 = false;
			// Expects SubtypeList to be non-null.
			int num = objectType.SubtypeList.Count;
			if (num > 0)
			{
				flag2 = true;
			}
			List<ObjectSubtype> list = new List<ObjectSubtype>();
			if (flag2)
			{
				foreach (ObjectSubtype item in objectType.SubtypeList)
				{
					list.Add(item);
				}
			}
			int num2 = 0;
			string overrideMenuName = string.Empty;
			// The search stops early once every subtype has been resolved.
			for (int i = count - 1; i >= 0; i--)
			{
				ObjectType objectType2 = this.AllLoadedCUIXsObjectTypeList[i] as ObjectType;
				if (objectType.ClassName == objectType2.ClassName)
				{
					if (!flag2)
					{
						if (objectType == objectType2)
						{
							break;
						}
						objectType.OverrideMenuName = objectType2.OverrideMenuName;
						flag = true;
						break;
					}
					else
					{
						if (list.Count <= 0)
						{
							break;
						}
						overrideMenuName = objectType2.OverrideMenuName;
						// Goes backward because matched subtypes are removed from the pending
						// list.
						for (int j = list.Count - 1; j >= 0; j--)
						{
							foreach (ObjectSubtype objectSubtype in objectType2.SubtypeList)
							{
								if (list[j].GUID == objectSubtype.GUID)
								{
									// A subtype's own instance counts as resolved without an
									// override.
									if (list[j] == objectSubtype)
									{
										list.Remove(list[j]);
										break;
									}
									list[j].isOverridden = true;
									list[j].OverrideMenuName = objectType2.OverrideMenuName;
									list.Remove(list[j]);
									num2++;
									break;
								}
							}
						}
					}
				}
			}
			// The parent is overridden only when every one of its subtypes was overridden. It then
			// takes the menu name of the last matching entry that was examined.
			if (flag2 && num2 == num)
			{
				objectType.OverrideMenuName = overrideMenuName;
				flag = true;
			}
			objectType.isOverridden = flag;
		}

		/// <summary>
		/// Each call creates a new CollectionViewSource. The filter runs over every item as the
		/// view is built and refreshes the selection flags. If CurrentObjects is null, the old view
		/// stays in place.
		/// </summary>
		public void UpdateObjectTypesView()
		{
			if (this.CurrentObjects != null)
			{
				CollectionViewSource collectionViewSource = new CollectionViewSource();
				collectionViewSource.Source = this.CurrentObjects;
				collectionViewSource.View.Filter = new System.Predicate<object>(this.ObjectTypesViewFilter);
				this.ObjectTypesView = collectionViewSource.View;
			}
		}

		/// <summary>
		/// Besides hiding items whose IsVisible is false, the filter recomputes
		/// isAnyPropertySelected. A parent is flagged unless none of its subtypes has a selected
		/// property; with three subtypes of which one has a selection, num is 2, which differs from
		/// 3, so the flag is true.
		/// </summary>
		private bool ObjectTypesViewFilter(object obj)
		{
			ObjectType objectType = obj as ObjectType;
			if (objectType.IsVisible)
			{
				if (objectType.SubtypeList.Count == 0)
				{
					PropertyCollection propCollection = objectType.PropCollection;
					if (propCollection != null)
					{
						objectType.isAnyPropertySelected = propCollection.AnyPropsSelected();
					}
				}
				else
				{
					int num = 0;
					foreach (ObjectSubtype objectSubtype in objectType.SubtypeList)
					{
						if (objectSubtype != null)
						{
							PropertyCollection propCollection2 = objectSubtype.PropCollection;
							if (!propCollection2.AnyPropsSelected())
							{
								num++;
							}
							if (propCollection2 != null)
							{
								objectSubtype.isAnyPropertySelected = propCollection2.AnyPropsSelected();
							}
						}
					}
					if (objectType.SubtypeList.Count == num)
					{
						objectType.isAnyPropertySelected = false;
					}
					else
					{
						objectType.isAnyPropertySelected = true;
					}
				}
			}
			return objectType != null && objectType.IsVisible;
		}

		public static void GeneratePropertyCollection(ObjectType objectType)
		{
			QuickPropertyUtil.GetAllProperties(objectType);
		}

		/// <summary>
		/// Puts the general AcDbEntity properties in the right pane. It first deselects the
		/// currently selected type in the main window's tree, so the selection shown there no
		/// longer disagrees with the pane.
		/// </summary>
		public void DisplayGeneralProperties()
		{
			if (this.mCurrentObjects == null)
			{
				return;
			}
			try
			{
				ObjectType objectType = this.entityInfoTreeView.SelectedItem as ObjectType;
				if (objectType != null)
				{
					System.Windows.Controls.TreeViewItem treeViewItem = MainWindow.Instance.FindTreeViewItem(objectType);
					if (treeViewItem != null)
					{
						treeViewItem.IsSelected = false;
						treeViewItem.BringIntoView();
					}
				}
				string text = "AcDbEntity";
				string displayName = "General";
				ObjectType objectType2 = this.mCurrentObjects.FindWithName(text);
				if (objectType2 == null)
				{
					CustomizationSection.IsParsing = true;
					// The reference comparison decides which mode the new general type is built
					// for: false for the quick-properties collection, true for the rollover one.
					if (((MenuGroupItemsCollection)this.mCurrentObjects).Owner.QuickPropertiesObjectTypes == this.mCurrentObjects)
					{
						objectType2 = new ObjectType(((MenuGroupItemsCollection)this.mCurrentObjects).Owner, text, displayName, false);
					}
					else
					{
						if (((MenuGroupItemsCollection)this.mCurrentObjects).Owner.RolloverTooltipObjectTypes == this.mCurrentObjects)
						{
							objectType2 = new ObjectType(((MenuGroupItemsCollection)this.mCurrentObjects).Owner, text, displayName, true);
						}
					}
					// Hidden so ObjectTypesViewFilter keeps it out of the left tree.
					objectType2.IsVisible = false;
					QuickPropertyUtil.GetEntityProperties(objectType2);
					objectType2.PropCollection.Initialized = true;
					CustomizationSection.IsParsing = false;
				}
				this.ObjectPropsToDisplay = objectType2.PropCollection;
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Clears the list and reloads it for the given mode; populateFromAllCuiFiles clears it
		/// again itself.
		/// </summary>
		public void resetAllLoadedCUIsObjectTypeList(bool bRolloverTooltips)
		{
			this.AllLoadedCUIXsObjectTypeList.Clear();
			this.populateFromAllCuiFiles(bRolloverTooltips);
		}

		protected void OnPropertyChanged(string name)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Runs after a checkbox toggle. It recomputes the selection flag of the selected type and,
		/// for a subtype, its parent's flag from all of its siblings. The view is rebuilt only when
		/// a flag actually changed.
		/// </summary>
		private void checkBoxClicked(object sender, System.Windows.RoutedEventArgs e)
		{
			ObjectType objectType = this.entityInfoTreeView.SelectedItem as ObjectType;
			if (objectType == null)
			{
				return;
			}
			bool flag = false;
			PropertyCollection propCollection = objectType.PropCollection;
			if (propCollection != null)
			{
				bool flag2 = propCollection.AnyPropsSelected();
				if (objectType.isAnyPropertySelected != flag2)
				{
					flag = true;
				}
				objectType.isAnyPropertySelected = propCollection.AnyPropsSelected();
			}
			ObjectSubtype objectSubtype = objectType as ObjectSubtype;
			if (objectSubtype != null)
			{
				propCollection = objectSubtype.PropCollection;
				if (propCollection != null)
				{
					bool flag3 = propCollection.AnyPropsSelected();
					if (objectSubtype.isAnyPropertySelected != flag3)
					{
						flag = true;
					}
					objectSubtype.isAnyPropertySelected = propCollection.AnyPropsSelected();
				}
				if (flag && objectSubtype.ParentObjectType != null)
				{
					int num = 0;
					foreach (ObjectSubtype objectSubtype2 in objectSubtype.ParentObjectType.SubtypeList)
					{
						propCollection = objectSubtype2.PropCollection;
						if (propCollection != null && propCollection.AnyPropsSelected())
						{
							num++;
						}
					}
					// For example, if the user unchecks the last property of one subtype and no
					// sibling has any selection, num stays 0 and the parent shows the
					// zero-selection icon.
					if (num == 0)
					{
						objectSubtype.ParentObjectType.isAnyPropertySelected = false;
					}
					else
					{
						objectSubtype.ParentObjectType.isAnyPropertySelected = true;
					}
				}
			}
			if (flag)
			{
				// Rebuilding the view loses the tree selection, so the item is selected again
				// through the main window.
				this.UpdateObjectTypesView();
				if (MainWindow.Instance != null)
				{
					MainWindow.Instance.SetObjectTypeAsCurrentSelection((objectSubtype != null) ? objectSubtype : objectType);
				}
			}
		}

		/// <summary>
		/// The reset panel is visible only while no type is selected. A selected type that is
		/// disabled shows an empty property pane.
		/// </summary>
		private void selectedEntityChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
		{
			System.Windows.Controls.TreeView treeView = (System.Windows.Controls.TreeView)sender;
			ObjectType objectType = treeView.SelectedItem as ObjectType;
			if (objectType == null)
			{
				this.resetPanel.Visibility = System.Windows.Visibility.Visible;
				this.ObjectPropsToDisplay = null;
			}
			else
			{
				this.resetPanel.Visibility = System.Windows.Visibility.Collapsed;
				if (objectType.isEnabled)
				{
					this.ObjectPropsToDisplay = objectType.PropCollection;
				}
				else
				{
					this.ObjectPropsToDisplay = null;
				}
			}
		}

		/// <summary>
		/// Applies ResetToGeneralSettings to every type, then rebuilds the view so the icons
		/// reflect the result.
		/// </summary>
		private void resetOverridesButtonClicked(object sender, System.Windows.RoutedEventArgs e)
		{
			foreach (ObjectType objectType in this.CurrentObjects)
			{
				QuickPropertyUtil.ResetToGeneralSettings(objectType, this.CurrentObjects);
			}
			this.UpdateObjectTypesView();
		}

		private void generalButtonClicked(object sender, System.Windows.RoutedEventArgs e)
		{
			this.DisplayGeneralProperties();
		}

		/// <summary>
		/// Prepares the shared CUIObjectTypeTree from CurrentObjects and sorts it, then opens the
		/// edit window modally, owned by the window that hosts this control. If the control is not
		/// hosted yet, FromVisual yields null, the resulting exception is swallowed and nothing
		/// opens.
		/// </summary>
		private void editObjectTypeListButtonClicked(object sender, System.Windows.RoutedEventArgs e)
		{
			EditObjectTypeListWindow editObjectTypeListWindow = new EditObjectTypeListWindow(this.CurrentObjects);
			try
			{
				EditObjectTypeCollectionTree.CUIObjectTypeTree.CreateObjectTypeList(this.CurrentObjects);
				EditObjectTypeCollectionTree.CUIObjectTypeTree.SortByName();
				IntPtr hostHandle = ((HwndSource)HwndSource.FromVisual(this)).Handle;
				bool? value = EvnoTec.ZaldeLix.ApplicationServices.Core.Application.ShowModalWindow(hostHandle, editObjectTypeListWindow);
			}
			catch (System.Exception)
			{
			}
		}

		private void commandRemoveObjectType(object sender, System.Windows.RoutedEventArgs e)
		{
			ObjectType objectType = this.entityInfoTreeView.SelectedItem as ObjectType;
			if (objectType == null)
			{
				return;
			}
			ObjectSubtype objectSubtype = objectType as ObjectSubtype;
			// A subtype is removed from the type whose class matches its parent's class, and that
			// type goes too once it has no subtypes left. The break ends the enumeration right
			// after the collection is modified.
			if (objectSubtype != null)
			{
				foreach (ObjectType current in this.CurrentObjects)
				{
					if (current.ClassName == objectSubtype.ParentObjectType.ClassName)
					{
						current.SubtypeList.Remove(objectSubtype);
						current.SetIsModified();
						if (current.SubtypeList.Count == 0)
						{
							this.CurrentObjects.Remove(current);
						}
						break;
					}
				}
			}
			else
			{
				this.CurrentObjects.Remove(objectType);
			}
			bool rolloverTooltips = false;
			if (((MenuGroupItemsCollection)this.mCurrentObjects).Owner.RolloverTooltipObjectTypes == this.mCurrentObjects)
			{
				rolloverTooltips = true;
			}
			// The loaded list is rebuilt before overrides are recomputed, because the override
			// check scans that list.
			this.resetAllLoadedCUIsObjectTypeList(rolloverTooltips);
			this.updateObjectTypeCollectionTreeForOverrides(this.mCurrentObjects);
			this.UpdateObjectTypesView();
		}

		private void commandCheckAll(object sender, System.Windows.RoutedEventArgs e)
		{
			// The selection is captured first because rebuilding the view clears it.
			ObjectType objectType = this.entityInfoTreeView.SelectedItem as ObjectType;
			this.UpdatePropertiesState(true);
			this.UpdateObjectTypesView();
			this.SetCurrentObjectTypeAsSelection(objectType);
		}

		private void commandUncheckAll(object sender, System.Windows.RoutedEventArgs e)
		{
			ObjectType objectType = this.entityInfoTreeView.SelectedItem as ObjectType;
			this.UpdatePropertiesState(false);
			this.UpdateObjectTypesView();
			this.SetCurrentObjectTypeAsSelection(objectType);
		}

		/// <summary>
		/// Sets the state of each top-level category in the right tree to 1 or 0, stopping at the
		/// first item that is not a category.
		/// </summary>
		private void UpdatePropertiesState(bool bAllChecked)
		{
			for (int i = 0; i < this.propertyInfoTreeView.Items.Count; i++)
			{
				ObjectPropertyCategory objectPropertyCategory = this.propertyInfoTreeView.Items[i] as ObjectPropertyCategory;
				if (objectPropertyCategory == null)
				{
					break;
				}
				objectPropertyCategory.state = (bAllChecked ? 1 : 0);
			}
		}

		public void SetCurrentObjectTypeAsSelection(ObjectType objectType)
		{
			// A null type is ignored.
			if (objectType != null)
			{
				ObjectSubtype objectSubtype = objectType as ObjectSubtype;
				if (MainWindow.Instance != null)
				{
					MainWindow.Instance.SetObjectTypeAsCurrentSelection((objectSubtype != null) ? objectSubtype : objectType);
				}
			}
		}

		/// <summary>
		/// Right-clicking does not select in a TreeView, so this selects the realized item under
		/// the mouse before the menu opens. Subtype rows are checked before their parent, because
		/// the parent also reports IsMouseOver when the pointer is over a child. The scan stops at
		/// the first container that has not been generated.
		/// </summary>
		private void entityInfoTreeViewContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
		{
			System.Windows.Controls.TreeView treeView = (System.Windows.Controls.TreeView)sender;
			if (treeView.ItemContainerGenerator != null)
			{
				for (int i = 0; i < treeView.Items.Count; i++)
				{
					System.Windows.Controls.TreeViewItem treeViewItem = treeView.ItemContainerGenerator.ContainerFromIndex(i) as System.Windows.Controls.TreeViewItem;
					if (treeViewItem == null)
					{
						break;
					}
					bool flag = false;
					for (int j = 0; j < treeViewItem.Items.Count; j++)
					{
						System.Windows.Controls.TreeViewItem treeViewItem2 = treeViewItem.ItemContainerGenerator.ContainerFromIndex(j) as System.Windows.Controls.TreeViewItem;
						if (treeViewItem2 == null)
						{
							break;
						}
						if (treeViewItem2.IsMouseOver)
						{
							treeViewItem2.IsSelected = true;
							flag = true;
							break;
						}
					}
					if (flag)
					{
						break;
					}
					if (treeViewItem.IsMouseOver)
					{
						treeViewItem.IsSelected = true;
						break;
					}
				}
			}
			ObjectType objectType = treeView.SelectedItem as ObjectType;
			// The first menu item, Remove, is enabled only when an object type is selected.
			System.Windows.Controls.MenuItem menuItem = treeView.ContextMenu.Items[0] as System.Windows.Controls.MenuItem;
			if (objectType == null)
			{
				menuItem.IsEnabled = false;
				return;
			}
			menuItem.IsEnabled = true;
		}

		/// <summary>
		/// Returns true if any loaded section defines the class; an empty list gives false.
		/// </summary>
		public bool isObjectTypeDefined(string sClassName)
		{
			int count = this.AllLoadedCUIXsObjectTypeList.Count;
			bool result = false;
			for (int i = count - 1; 0 <= i; i--)
			{
				ObjectType objectType = this.AllLoadedCUIXsObjectTypeList[i] as ObjectType;
				if (objectType.ClassName == sClassName)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Checks every loaded entry of the class, newest first, and returns true at the first one
		/// whose subtypes include the GUID.
		/// </summary>
		public bool isObjectSubtypeDefined(string sClassName, string sGUID)
		{
			int count = this.AllLoadedCUIXsObjectTypeList.Count;
			bool result = false;
			for (int i = count - 1; 0 <= i; i--)
			{
				ObjectType objectType = this.AllLoadedCUIXsObjectTypeList[i] as ObjectType;
				if (objectType.ClassName == sClassName)
				{
					int count2 = objectType.SubtypeList.Count;
					if (count2 > 0)
					{
						foreach (ObjectSubtype objectSubtype in objectType.SubtypeList)
						{
							if (objectSubtype.GUID == sGUID)
							{
								result = true;
								break;
							}
						}
					}
					if (result)
					{
						break;
					}
				}
			}
			return result;
		}
	}
}
