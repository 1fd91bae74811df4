/*
 * Builds and holds a list of CUIObjectType entries, one per drawing class that supports property
 * filter customisation. CreateObjectTypeList walks the runtime class dictionary inside a
 * transaction on a new database and creates a sample entity of each qualifying class to read its
 * display name. It merges in any matching saved entry and subtypes from the given
 * ObjectTypeCollection, then adds an external reference entry derived from a block reference.
 * HasObjectType keeps class names unique, and SortByName orders the result by display name. A
 * single shared instance is available through CUIObjectTypeTree.
 */
using System.Collections;
using System.Collections.Specialized;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A list of object types
    /// </summary>
    class EditObjectTypeCollectionTree : CollectionBase
    {
        /// <summary>
        /// Compares object types by their display names.
        /// </summary>
        private class ObjectTypeNameComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Both arguments must be CUIObjectType, or the casts throw. Names are ordered by
            /// culture-sensitive string comparison, and if either name is null the pair is reported
            /// as equal.
            /// </summary>
            public int Compare(object x, object y)
            {
                CUIObjectType a = (CUIObjectType)x;
                CUIObjectType b = (CUIObjectType)y;

                if (a.DisplayName != null && b.DisplayName != null)
                {
                    return a.DisplayName.CompareTo(b.DisplayName);
                }
                return 0;
            }
            #endregion
        }

        /// <summary>
        /// Backing field for the shared instance, which is created lazily.
        /// </summary>
        private static EditObjectTypeCollectionTree mCUIObjectTypes;

        /// <summary>
        /// Get the List of ObjectType
        /// </summary>
        public ArrayList ObjectTypeList
        {
            get
            {
                // Returns the underlying ArrayList itself, so changes made through it change this
                // collection.
                return this.InnerList;
            }
        }

        /// <summary>
        /// Get the shared object type tree
        /// </summary>
        public static EditObjectTypeCollectionTree CUIObjectTypeTree
        {
            get {
                // Created on first access and reused afterwards.
                if (mCUIObjectTypes == null)
                    mCUIObjectTypes = new EditObjectTypeCollectionTree();
                return mCUIObjectTypes;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal EditObjectTypeCollectionTree()
        {
            mCUIObjectTypes = null;
        }

        /// <summary>
        /// Create a Object Type list 
        /// </summary>
        /// <param name="objectTypes">Object types</param>
        public void CreateObjectTypeList(ObjectTypeCollection objectTypes)
        {
            // A null collection leaves the current list untouched. Otherwise the list is emptied
            // before any work that can fail, so an early return or an exception leaves it empty or
            // only partly filled.
            if (objectTypes == null)
                return;

            List.Clear();

            // Any exception in the loop or in makeXref ends the build quietly, and entries added
            // so far stay in the list.
            Database database = null;
            try
            {
                // This new database receives the sample entities created below, which are used to
                // read display names.
                database = new Database();

                using (database.TransactionManager.StartTransaction())
                {
                    Runtime.Dictionary classDict = Runtime.SystemObjects.ClassDictionary;
                    // If the filter class is not registered, the method returns with the list
                    // already cleared, and the external reference entry is not added either.
                    RXClass filterClass = Runtime.SystemObjects.ClassDictionary.At("AcDbPropertyFilterCustomizationPE") as RXClass;
                    if (null == filterClass)
                    {
                        return;
                    }

                    int index;
                    int count = classDict.Count;

                    // Visits indices 1 through count inclusive.
                    for (index = 1; index < count + 1; index++)
                    {
                        RXClass rxClass = classDict.At(index) as RXClass;
                        if (rxClass == null)
                            continue;
                        string rxCName = rxClass.Name;

                        if (!QuickPropertyUtil.IsObjectType(rxClass, filterClass))
                            continue;

                        // The first entry for a class name is kept, and later classes with the
                        // same name are skipped.
                        if (HasObjectType(rxCName))
                        {
                            continue;
                        }

                        // Transient objects are excluded only when the target collection is, by
                        // reference, the owner's rollover tooltip object type collection.
                        bool includeTransientObjs = true;
                        if (objectTypes.Owner?.RolloverTooltipObjectTypes == objectTypes)
                        {
                            includeTransientObjs = false;
                        }

                        if (ObjectPropertyManagerProperties.ClassIsVetoed(rxClass,includeTransientObjs))
                            continue;

                        string displayName = null;
                        Entity ent = null;
                        // CreateEntity may set ent, and the returned id and entity are what
                        // GetDisplayName reads. A class whose display name comes back null or
                        // empty is left out.
                        ObjectId objId = QuickPropertyUtil.CreateEntity(rxClass, database, ref ent);
                        displayName = QuickPropertyUtil.GetDisplayName(rxClass, objId, ent);

                        if (string.IsNullOrEmpty(displayName))
                        {
                            continue;
                        }

                        // An entry already saved under this class name supplies the class and
                        // display names in place of the values just read.
                        ObjectType objectType = objectTypes.FindWithName(rxCName);

                        CUIObjectType cuiObjectType;
                        if (objectType == null)
                        {
                            cuiObjectType = new CUIObjectType(rxCName, displayName);
                        }
                        else
                        {
                            int count2 = 1;
                            cuiObjectType = new CUIObjectType(objectType.ClassName,
                                objectType.DisplayName, count2);
                        }

                        StringCollection displayNames = new StringCollection();
                        StringCollection sendingIds = new StringCollection();

                        // GetSubtypes fills two parallel collections. Pairs are read in step until
                        // either collection runs out, so any extra items in the longer one are
                        // ignored.
                        if (ObjectPropertyManagerProperties.GetSubtypes(rxClass, sendingIds, displayNames))
                        {
                            StringEnumerator dpEnumerator = displayNames.GetEnumerator();
                            StringEnumerator spEnumerator = sendingIds.GetEnumerator();

                            while (dpEnumerator.MoveNext() && spEnumerator.MoveNext())
                            {
                                string currDP = dpEnumerator.Current;
                                string currSP = spEnumerator.Current;
                                bool isCreated = false;
                                CUIObjectSubType preSubType = null;
                                if (objectType != null)
                                {
                                    // A saved subtype whose GUID matches the sending id (CompareTo
                                    // returning 0) gets the new display name written back into
                                    // objectTypes and is recreated as a disabled entry. If none
                                    // matches, a new enabled subtype is added under the runtime
                                    // class name.
                                    foreach (ObjectSubtype objSubType in objectType.SubtypeList)
                                    {
                                        if (objSubType.GUID.CompareTo(currSP) == 0)
                                        {
                                            isCreated = true;
                                            objSubType.DisplayName = currDP;
                                            preSubType = new CUIObjectSubType(cuiObjectType, objSubType.ClassName, objSubType.DisplayName, objSubType.GUID);
                                            preSubType.State = CUIObjectSubType.ObjectState.Disabled;
                                            break;
                                        }
                                    }
                                    if (!isCreated)
                                    {
                                        CUIObjectSubType subType = new CUIObjectSubType(cuiObjectType, rxClass.Name, currDP, currSP);
                                        subType.IsEnabled = true;
                                        cuiObjectType.SubTypes.Add(subType);
                                    }
                                    else
                                    {
                                        // Removing first means the appended entry is not
                                        // duplicated if SubTypes already holds one equal to it.
                                        cuiObjectType.SubTypes.Remove(preSubType);
                                        cuiObjectType.SubTypes.Add(preSubType);
                                    }
                                }
                                else
                                {
                                    // When there is no saved entry, subtypes are added without
                                    // setting IsEnabled or State.
                                    CUIObjectSubType subType = new CUIObjectSubType(cuiObjectType, rxClass.Name, currDP, currSP);
                                    cuiObjectType.SubTypes.Add(subType);
                                }
                            }
                        }

                        // The type is added even when it has no subtypes.
                        List.Add(cuiObjectType);
                    }
                }

                // Runs after the transaction has been disposed, using the same database.
                makeXref(database, objectTypes);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (database != null)
                    database.Dispose();
            }
        }

        /// <summary>
        /// Whether an object type exists
        /// </summary>
        /// <param name="className">Class Name of the Object type</param>
        /// <returns>true if the object type exists, else false</returns>
        public bool HasObjectType(string className)
        {
            // Linear scan using ordinal, case-sensitive comparison of ClassName.
            foreach (CUIObjectType objectType in List)
            {
                if (objectType.ClassName == className)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Make a Xref Object type
        /// </summary>
        /// <param name="database">The database the entity is created in</param>
        /// <param name="objectTypes">objectTypes</param>
        private void makeXref(Database database, ObjectTypeCollection objectTypes)
        {
            // Returns early if an external reference entry is already in the list.
            string xrefClassName = "AcDbExternalReference";
            if (HasObjectType(xrefClassName))
            {
                return;
            }

            string displayName = "";
            Entity ent = null;
            // A block reference entity is created and passed to SetBlkRefToXref before its display
            // name is read.
            RXClass rxClassBlkRef = Runtime.SystemObjects.ClassDictionary.At("AcDbBlockReference") as RXClass;
            ObjectId objectId = QuickPropertyUtil.CreateEntity(rxClassBlkRef, database, ref ent);
            if (!objectId.IsNull)
            {
                ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(objectId);
                displayName = ObjectPropertyManagerProperties.GetDisplayName(objectId);
            }

            // Falls back to the block reference class's DxfName when no display name was obtained;
            // if that is empty too, no entry is added.
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = rxClassBlkRef.DxfName;
                if (string.IsNullOrEmpty(displayName))
                {
                    return;
                }
            }

            // As in CreateObjectTypeList, a saved entry's class and display names take precedence;
            // no subtypes are added here.
            ObjectType objectType = objectTypes.FindWithName(xrefClassName);

            CUIObjectType cuiObjectType = null;

            if (objectType == null)
            {
                cuiObjectType = new CUIObjectType(xrefClassName, displayName);
            }
            else
            {
                int count = 1;
                cuiObjectType = new CUIObjectType(objectType.ClassName,
                    objectType.DisplayName, count);
            }

            List.Add(cuiObjectType);
        }


        /// <summary>
        /// Sort by name
        /// </summary>
        public void SortByName()
        {
            IComparer comparer = new EditObjectTypeCollectionTree.ObjectTypeNameComparer();

            // ArrayList.Sort is not stable, so entries the comparer treats as equal may change
            // order relative to each other.
            InnerList.Sort(comparer);
        }
    }
}
