/*
 * Builds the property lists used in quick-property customization for each drawable object class.
 * It does this by creating a sample entity of the class in a scratch Database and reading the
 * sample's property categories back. GetSelectedObjectInfo and GetAllProperties filter a class
 * name through IsObjectType and the veto check, then create the sample with CreateEntity or, for
 * solid subtypes, Create3DSolid. They name it with GetDisplayName and, in GetAllProperties, copy
 * its categories into an ObjectType, disposing the scratch Database when the call ends. The other
 * helpers sort subtypes into the order GetSubtypes reports, copy property states from the
 * AcDbEntity type to another type, and build categories from supplied info.
 */
using System;
using System.Collections.Generic;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Runtime;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;
using System.Collections.Specialized;
using StringCollection = System.Collections.Specialized.StringCollection;
using System.Collections;
using EvnoTec.ZaldeLix.Internal;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class QuickPropertyUtil
    {
        /// <summary>
        /// Creates an entity of rxClass in db, returns its id and hands the created object back
        /// through entity. The class-specific TryToCreateEnt is tried first, and the generic path
        /// below runs only when it yields neither an id nor an object. On the generic path, a class
        /// that does not create an Entity leaves entity null and returns a null id. Any exception
        /// aborts the transaction and returns whatever id was held at that point.
        /// </summary>
        public static ObjectId CreateEntity(RXClass rxClass, Database db, ref Entity entity)
	    {
            String xData = "";
            ObjectId newObjectId = ObjectPropertyManagerProperties.TryToCreateEnt(rxClass, db, ref entity, xData);
            if (newObjectId.IsNull && null == entity) // is not viewport
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // The block table is opened for write, not read, because an anonymous
                        // block record may be added to it below.
                        BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                        ObjectId blockTableRecordId = blockTable[BlockTableRecord.ModelSpace];
                        BlockTableRecord blockTableRecord = trans.GetObject(blockTableRecordId, OpenMode.ForWrite) as BlockTableRecord;
                        
                        RXObject obj = rxClass.Create();
                        entity = obj as Entity;
                        // A block reference needs a block record to point at, so a new record
                        // named "*U" is added to the block table and assigned to the reference
                        // before it is appended. The same happens for classes that
                        // IsNeedFixedBlockTableRecord reports.
                        if(string.Compare(rxClass.Name, "AcDbBlockReference") == 0 ||
                           ObjectPropertyManagerProperties.IsNeedFixedBlockTableRecord(rxClass, entity))
                        {
                            BlockReference blockRef = entity as BlockReference;
                            // The record is added only when the created object really is a
                            // BlockReference; for any other class that passed the check above,
                            // nothing is added.
                            if (null != blockRef)
                            {
                                BlockTableRecord btr = new BlockTableRecord();
                                btr.Name = "*U";
                                blockTable.Add(btr);
                                trans.AddNewlyCreatedDBObject(btr, true);
                                blockRef.BlockTableRecord = btr.Id;
                            }
                        }

                        // A class that does not create an Entity leaves entity null here, so
                        // nothing is appended and the commit returns a null id. Otherwise the
                        // entity is appended to model space first and then registered with the
                        // transaction, the same order used for the block record above.
                        if (null != entity)
                        {
                            newObjectId = blockTableRecord.AppendEntity(entity);
                            trans.AddNewlyCreatedDBObject(entity, true);
                        }
                        trans.Commit();
                    }
                    catch (System.Exception)
                    {
                        trans.Abort();
                        return newObjectId;
                    }
                }
            }
			return newObjectId;
	    }

        /// <summary>
        /// Creates a dummy Solid3d in model space of db and returns its id; callers pass as iIndex
        /// the position of a matching GUID in the GetSubtypes list. When CreateDummySolid fails,
        /// the id stays null and the solid is never registered with the transaction, but entity
        /// still refers to it.
        /// </summary>
        public static ObjectId Create3DSolid(int iIndex, Database db, ref Entity entity)
        {
            ObjectId newObjectId = new ObjectId(IntPtr.Zero);
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // Only the model space record is written here, so the block table is opened
                    // for read.
                    BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    ObjectId blockTableRecordId = blockTable[BlockTableRecord.ModelSpace];
                    BlockTableRecord blockTableRecord = trans.GetObject(blockTableRecordId, OpenMode.ForWrite) as BlockTableRecord;
                    entity = new Solid3d();
                    Solid3d solid = entity as Solid3d;
                    if (ObjectPropertyManagerProperties.CreateDummySolid(solid, iIndex))
                    {
                        newObjectId = blockTableRecord.AppendEntity(entity);
                    }
                    // The solid is registered with the transaction only if it was appended; a
                    // failed dummy creation still commits, leaving a null id.
                    if (newObjectId.IsValid)
                    {
                        trans.AddNewlyCreatedDBObject(entity, true);
                    }
                    trans.Commit();
                }
                catch (System.Exception)
                {
                    trans.Abort();
                    return newObjectId;
                }
            }
            return newObjectId;
        }

        /// <summary>
        /// Fetches the general entity category through GetEntityProperties and turns it into an
        /// ObjectPropertyCategory for objectType. Null is returned unless the reported category id
        /// is -12 and the category holds at least one property. Each property is created with the
        /// new category as its parent and takes the dispid of its info entry; no guid is set here,
        /// unlike SetObjectType.
        /// </summary>
        public static ObjectPropertyCategory GetEntityProperties(ObjectType objectType)
        {
            QuickPropertyCategoryInfo cat = new QuickPropertyCategoryInfo();
            ObjectPropertyManagerProperties.GetEntityProperties(cat);
            if (cat.CategoryId != -12 || cat.Properties.Count <= 0)
            {
                return null;
            }

            ObjectPropertyCategory category = new ObjectPropertyCategory(objectType, cat.Name, cat.CategoryId);
            foreach(QuickPropertyInfo prop in cat.Properties)
            {
                ObjectProperty property = new ObjectProperty(category, prop.Name);
                property.dispid = prop.Dispid;
            }

            return category;
        }

        /// <summary>
        /// Returns true when rxClass either is an Entity subclass or carries the runtimeClass
        /// extension (QueryX returns non-zero), and is also none of the excluded classes. The
        /// excluded classes are Vertex and its subclasses, the names listed here, any name starting
        /// with "AcId", and whatever IsDerivedFromBlockElement reports. Callers pass the
        /// AcDbPropertyFilterCustomizationPE class as runtimeClass. Names are compared
        /// case-sensitively, so a name differing only in case is not excluded.
        /// </summary>
        public static bool IsObjectType(RXClass rxClass, RXClass runtimeClass)
        {
            bool retVal = (rxClass.IsDerivedFrom(RXObject.GetClass(typeof(Entity))) || rxClass.QueryX(runtimeClass) != IntPtr.Zero) &&
                (!rxClass.IsDerivedFrom(RXObject.GetClass(typeof(Vertex))) && // AcDbVertex && derived
                string.Compare(rxClass.Name, "AcDbOleFrame") != 0 &&
                string.Compare(rxClass.Name, "AcDbBlockBegin") != 0 &&
                string.Compare(rxClass.Name, "AcDbBlockEnd") != 0 &&
                string.Compare(rxClass.Name, "AcDbSequenceEnd") != 0 &&
                string.Compare(rxClass.Name, "AcDbFaceRecord") != 0 &&
                string.Compare(rxClass.Name, "AcDbZombieEntity") != 0 &&
                string.Compare(rxClass.Name, "AcDbAttribute") != 0 &&

                !rxClass.Name.StartsWith("AcId") &&
                !ObjectPropertyManagerProperties.IsDerivedFromBlockElement(rxClass) &&
                string.Compare(rxClass.Name, "ZwDbEntityContainer") != 0 &&
                string.Compare(rxClass.Name, "ZwDbSubEntContainer") != 0 &&
                string.Compare(rxClass.Name, "AECIDbEmbeddedRasterImage") != 0 &&
                string.Compare(rxClass.Name, "AcDbProxyEntityWrapper") != 0 &&
                string.Compare(rxClass.Name, "ZcDbBlockLookupTagEntity") != 0 &&
                string.Compare(rxClass.Name, "ZcDbTagLookupGripEntity") != 0 &&
                string.Compare(rxClass.Name, "ZcDbTagLookupActionEntity") != 0 &&
                string.Compare(rxClass.Name, "ZcDbTagPropertiesTableEntity") != 0 &&
                string.Compare(rxClass.Name, "ZcDbTagPropertiesTableGripEntity") != 0);
            return retVal;
        }

        /// <summary>
        /// Finds the name shown for a class. It reads the name from the database object when
        /// objectID is set, otherwise from the given entity, otherwise from a temporary instance
        /// created from rxClass. An empty result falls back to rxClass.Name and then to DxfName,
        /// and if both are empty the empty string is returned before the overrides. The listed
        /// classes then get a localized resource string in place of whatever name was found, with
        /// AcDbProxyEntity and ZcDbUndeadEntity sharing one string.
        /// </summary>
        public static string GetDisplayName(RXClass rxClass, ObjectId objectID, Entity entity)
        {
            string displayName = "";

            if (objectID.IsNull)
            {
                if (null == entity)
                {
                    // The temporary instance is only read for its name and is never added to a
                    // database. A class that does not create an Entity returns an empty name
                    // straight away, skipping the fallbacks below.
                    RXObject obj = rxClass?.Create();
                    Entity ent = obj as Entity;
                    if (null == ent)
                    {
                        return displayName;
                    }
                    displayName = ObjectPropertyManagerProperties.GetDisplayName(ent);
                }
                else
                {
                    displayName = ObjectPropertyManagerProperties.GetDisplayName(entity);
                }
            }
            else
            {
                displayName = ObjectPropertyManagerProperties.GetDisplayName(objectID);
            }

            if (string.IsNullOrEmpty(displayName))
            {
                displayName = rxClass.Name; // fall back on the rx name.
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = rxClass.DxfName; // fall back on the dxf name.
                }                             
                if (string.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
            }

            if (string.Compare(rxClass.Name, "AcDbLight") == 0) { displayName = LocalResources.GetString("ID_CUI_NAME_LIGHT"); }
            else if (string.Compare(rxClass.Name, "AcDbSubDMesh") == 0) { displayName = LocalResources.GetString("ID_CUI_NAME_MESH"); }
            else if (string.Compare(rxClass.Name, "AcDbProxyEntity") == 0 || string.Compare(rxClass.Name, "ZcDbUndeadEntity") == 0) { displayName = LocalResources.GetString("ID_CUI_NAME_PROXYENTITY"); }
            else if (string.Compare(rxClass.Name, "ZcDbSmartVoice") == 0) { displayName = LocalResources.GetString("ID_CUI_NAME_SMARTVOICE"); }
            else if (string.Compare(rxClass.Name, "AcDbSectionSymbol") == 0) { displayName = LocalResources.GetString("ID_CUI_NAME_SECTIONSYMBOL"); }
            else if (string.Compare(rxClass.Name, "AcDbDetailSymbol") == 0) { displayName = LocalResources.GetString("ID_CUI_NAME_DETAILSYMBOL"); }

            return displayName;
        }

        // 根据用户设定的显示顺序进行排序
        internal static void SortByDisplayName(ObjectTypeCollection objectTypeCollection)
        {
            // The types themselves are ordered by display name here; the pass below only reorders
            // entries within each type's SubtypeList.
            objectTypeCollection.SortByDisplayName();
            // 对objectType的SubtypeList按照设定的顺序排序
            SortSubTypesByDefinedOrder(objectTypeCollection);
        }

        // 将所有objectType的SubtypeList按照设定的顺序排序
        private static void SortSubTypesByDefinedOrder(ObjectTypeCollection objectTypeCollection)
        {
            // Reorders each type's SubtypeList to follow the GUID order that GetSubtypes reports
            // for its class. Types with fewer than two subtypes, with no registered class, or with
            // no subtype list from GetSubtypes are left as they are.
            for (int i = 0; i < objectTypeCollection.Count; i++)
            {
                ObjectType objectType = objectTypeCollection[i];
                // 数量小于2，不需要排序
                int numSubType = objectType.SubtypeList.Count;
                if (numSubType <= 1) continue;

                RXClass rxClass = (SystemObjects.ClassDictionary.At(objectType.ClassName) as RXClass);
                if (null == rxClass) continue;

                StringCollection subTypeGUIDCollection = new StringCollection();
                StringCollection subTypeNameCollection = new StringCollection();
                if (!ObjectPropertyManagerProperties.GetSubtypes(rxClass, subTypeGUIDCollection, subTypeNameCollection))
                    continue;

                // Do something like bubble sort
                while (numSubType > 1)
                {
                    // Each outer round moves the subtype with the largest GUID position to the end
                    // of the unsorted range, and the range then shrinks by one through numSubType.
                    // A GUID missing from the list has position -1, so it moves ahead of every
                    // listed one. An entry with a null GUID is never swapped. For example,
                    // positions 2, 0, 1 become 0, 2, 1 after the first pair and 0, 1, 2 after the
                    // second.
                    for (int j = 0; j < numSubType; j++)
                    {
                        if ((j + 1) < numSubType)
                        {
                            ObjectSubtype subType1 = objectType.SubtypeList[j];
                            ObjectSubtype subType2 = objectType.SubtypeList[j+1];
                            if (subType1 != null && subType2 !=null && 
                                subType1.GUID != null && subType2.GUID != null)
                            {
                                // Check the order index of the GUID
                                if (subTypeGUIDCollection.IndexOf(subType1.GUID) > subTypeGUIDCollection.IndexOf(subType2.GUID))
                                {
                                    // Swap two elements in object type list
                                    objectType.SubtypeList.Reverse(j, 2);
                                }
                            }
                        }
                    }
                    --numSubType;
                }
            }
        }

        // 恢复默认属性列表
		public static bool ResetToGeneralSettings(ObjectType objectType, ObjectTypeCollection objectTypes)
        {
            // Copies the state of every property under the AcDbEntity type, including those nested
            // in categories, onto the property with the same name and category id in objectType
            // and in each of its subtypes. Properties with no match are left as they are. Nothing
            // changes when objectType is null or AcDbEntity has no property collection.
            bool retVal = false;
            if (null != objectType)
            {
                ObjectType entType = objectTypes.FindWithName("AcDbEntity");
                if (null != entType && null != entType.PropCollection)
                {
                    ArrayList propertyThatAreOnAndOffList = new ArrayList();
                    GetPropertiesThatAreOnAndOff(entType.PropCollection, propertyThatAreOnAndOffList);
                    int size = propertyThatAreOnAndOffList.Count;
                    for (int i = 0; i < size; i++)
                    {
                        ObjectProperty entProperty = propertyThatAreOnAndOffList[i] as ObjectProperty;
                        if (null != entProperty)
                        {
                            PropertyCollection pc = objectType.PropCollection;
                            // Matching uses the category id of the AcDbEntity property's parent,
                            // so a property with the same name under another category id is not
                            // changed.
                            ObjectPropertyCategory category = entProperty.Parent as ObjectPropertyCategory;
                            if (null != category)
                            {
                                int categoryId = category.categoryId;
                                ObjectPropertyBase prop = (pc.FindWithNameAndCatid(entProperty.Name, categoryId));
                                if (null != prop)
                                {
                                    prop.state = entProperty.state;
                                }
                            }

                            // 把子类型也设成默认属性
                            if (objectType.SubtypeList.Count > 0)
                            {
                                // Each subtype is treated as an ObjectType and updated with the
                                // same name-and-category lookup as the type itself.
                                foreach (ObjectSubtype awSub in objectType.SubtypeList)
                                {
                                    ObjectType item = awSub as ObjectType;
                                    PropertyCollection pcTemp = item.PropCollection;
                                    ObjectPropertyCategory categoryTemp = entProperty.Parent as ObjectPropertyCategory;
                                    if (null != categoryTemp)
                                    {
                                        int categoryIdTemp = categoryTemp.categoryId;
                                        ObjectPropertyBase propTemp = (pcTemp.FindWithNameAndCatid(entProperty.Name, categoryIdTemp));
                                        if (null != propTemp)
                                        {
                                            propTemp.state = entProperty.state;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        // 只获取属性列表中属性是开启状态的（状态为1）
        private static void GetPropertiesThatAreOn(PropertyCollection props, ArrayList propertyThatAreSetList)
        {
            // Walks props depth first, appending to the caller's list every ObjectProperty whose
            // state is 1 and descending into each category's PropertyList. Entries of any other
            // kind are ignored.
            foreach (ObjectPropertyBase prop in props)
            {
                if (prop is ObjectProperty)
                {
                    if (prop.state == 1)
                    {
                        propertyThatAreSetList.Add(prop);
                    }
                }
                else if (prop is ObjectPropertyCategory)
                {
                    ObjectPropertyCategory cat = prop as ObjectPropertyCategory;

                    if (null != cat.PropertyList)
                    {
                        GetPropertiesThatAreOn(cat.PropertyList, propertyThatAreSetList);
                    }

                }
            }
        }

        // 获取属性列表中属性的状态为开启（状态为1）和关闭（状态为2）的
        private static void GetPropertiesThatAreOnAndOff(PropertyCollection props, ArrayList propertyThatAreOnAndOffList)
        {
            // Walks props depth first like GetPropertiesThatAreOn, but appends every
            // ObjectProperty whatever its state, so ResetToGeneralSettings copies each state value
            // as it stands.
            foreach (ObjectPropertyBase prop in props)
            {
                if (prop is ObjectProperty)
                {
                    propertyThatAreOnAndOffList.Add(prop);
                }
                else if (prop is ObjectPropertyCategory)
                {
                    ObjectPropertyCategory cat = prop as ObjectPropertyCategory;

                    if (null != cat.PropertyList)
                    {
                        GetPropertiesThatAreOnAndOff(cat.PropertyList, propertyThatAreOnAndOffList);
                    }

                }
            }
        }

        /// <summary>
        /// Adds to objectType one category per entry of objectInfo.Categories and, under each, one
        /// property per info entry. A dynamic property is keyed by its guid and any other by its
        /// dispid. Null is returned when objectTypes, objectInfo or its category list is null, and
        /// objectTypes is not otherwise used. Unlike the four-argument GetAllProperties, categories
        /// with no properties are still created.
        /// </summary>
        public static ObjectType SetObjectType(ObjectType objectType, ObjectTypeCollection objectTypes, QuickPropertyObjectInfo objectInfo)
        {
            if (null == objectTypes || null == objectInfo)
            {
                return null;
            }
            List<QuickPropertyCategoryInfo> catsInfo = objectInfo.Categories;
            if (null == catsInfo)
            {
                return null;
            }
            foreach (QuickPropertyCategoryInfo catInfo in catsInfo)
            {
                ObjectPropertyCategory objPropertyCategory = new ObjectPropertyCategory(objectType, catInfo.Name, catInfo.CategoryId);

                List<QuickPropertyInfo> propsInfo = catInfo.Properties;
                if (null != propsInfo)
                {
                    foreach (QuickPropertyInfo propInfo in propsInfo)
                    {
                        ObjectProperty objProperty = new ObjectProperty(objPropertyCategory, propInfo.Name);
                        if (propInfo.Dynamic)
                        {
                            objProperty.guid = propInfo.Guid;
                        }
                        else
                        {
                            objProperty.dispid = propInfo.Dispid;
                        }
                    }
                }
            }
            return objectType;
        }

        // 将所有属性初始化为默认属性列表，即：所有属性通用的属性列表
        public static bool InitializeObjectTypeToGeneralSettings(ObjectType ot, ObjectTypeCollection otc)
        {
            // Switches on (state 1) each property of ot whose name and category id match a
            // property that is on under the AcDbEntity type. Properties already on stay on,
            // nothing is switched off, and the subtypes of ot are not touched, unlike in
            // ResetToGeneralSettings.
            bool retVal = false;
            if (null != ot)
            {
                ObjectType p = otc.FindWithName("AcDbEntity");
                if (null != p && null != p.PropCollection)
                {
                    ArrayList al = new ArrayList();
                    GetPropertiesThatAreOn(p.PropCollection, al);
                    int iMax = al.Count;
                    for (int i = 0; i < iMax; i++)
                    {
                        ObjectProperty tempProp = al[i] as ObjectProperty;
                        if (null != tempProp)
                        {
                            PropertyCollection pc = ot.PropCollection;
                            ObjectPropertyCategory category = tempProp.Parent as ObjectPropertyCategory;
                            if (null != category)
                            {
                                int categoryId = category.categoryId;
                                ObjectPropertyBase prop = (pc.FindWithNameAndCatid(tempProp.Name, categoryId));
                                if (null != prop)
                                {
                                    prop.state = 1;
                                }
                            }

                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Checks that className names a customizable object class and builds a sample of it in a
        /// scratch database to read its localized name. It then passes the class name, that name,
        /// the subtype name and the solid filter to MainWindow.InitForCustomizeQuickProperties. Any
        /// exception is swallowed, and the database is disposed on every path, early returns
        /// included.
        /// </summary>
        internal static void GetSelectedObjectInfo(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return;
            }
            Database db = null;
            try
            {
                string subType = "";
                string helpString = "";

                string propertyFilter3dSolid = "";
                // A solid subtype arrives as "AcDb3dSolid" followed by its subtype GUID. Removing
                // the first 11 characters, the length of "AcDb3dSolid", leaves that GUID as the
                // filter; for example, "AcDb3dSolidX" gives the filter "X" and the class
                // "AcDb3dSolid".
                if (className.StartsWith("AcDb3dSolid"))
                {
                    propertyFilter3dSolid = className.Remove(0, 11);
                    className = "AcDb3dSolid";
                }
                db = new Database();

                // Nothing is shown when the extension class that IsObjectType checks against is
                // not registered.
                RXClass runtime = SystemObjects.ClassDictionary.At("AcDbPropertyFilterCustomizationPE") as RXClass;
                if (null == runtime)
                {
                    return;
                }
                // External references have no class of their own here; they are built as block
                // references and converted with SetBlkRefToXref after creation.
                RXClass rxClass = string.Compare(className, "AcDbExternalReference") == 0 ?
                    (SystemObjects.ClassDictionary.At("AcDbBlockReference") as RXClass) :
                    (SystemObjects.ClassDictionary.At(className) as RXClass);

                if (null == rxClass || !QuickPropertyUtil.IsObjectType(rxClass, runtime))
                {
                    return;
                }
                if (ObjectPropertyManagerProperties.ClassIsVetoed(rxClass, false))
                {
                    return;
                }
                // For solids, only the subtype whose GUID equals the filter is built. If none
                // matches, subType and helpString stay empty and the window is still initialized.
                if (string.Compare(className, "AcDb3dSolid") == 0) // Compound Objects
                {
                    StringCollection subTypeGUIDCollection = new StringCollection();
                    StringCollection subTypeNameCollection = new StringCollection();
                    if (ObjectPropertyManagerProperties.GetSubtypes(rxClass, subTypeGUIDCollection, subTypeNameCollection))
                    {
                        int iMaxSubtypeCount = subTypeGUIDCollection.Count;
                        for (int i = 0; i < iMaxSubtypeCount; i++)
                        {
                            if (0 == propertyFilter3dSolid.CompareTo(subTypeGUIDCollection[i]))
                            {
                                Entity ent = null;
                                ObjectId id = Create3DSolid(i, db, ref ent);
                                QuickPropertyObjectInfo objINfo = new QuickPropertyObjectInfo();
                                // Property reading serves only as a check here. A successful read
                                // with no categories stops the whole call before the window is
                                // initialized, while a failed read is ignored.
                                if (ObjectPropertyManagerProperties.GetProperties(id, objINfo))
                                {
                                    if (objINfo.Categories.Count <= 0) return;
                                }
                                objINfo.LocalName = GetDisplayName(rxClass, id, ent);
                                subType = subTypeNameCollection[i];
                                helpString = objINfo.LocalName;
                            }
                        }
                    }
                }
                else
                {
                    Entity ent = null;
                    ObjectId id = CreateEntity(rxClass, db, ref ent);
                    // A null id means the entity could not be created; the window is then
                    // initialized with an empty helpString.
                    if (!id.IsNull)
                    {
                        if (string.Compare(className, "AcDbExternalReference") == 0)
                        {
                            ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(id);
                        }
                        QuickPropertyObjectInfo objINfo = new QuickPropertyObjectInfo();
                        if (ObjectPropertyManagerProperties.GetProperties(id, objINfo))
                        {
                            if (objINfo.Categories.Count <= 0) return;
                        }
                        objINfo.LocalName = GetDisplayName(rxClass, id, ent);
                        helpString = objINfo.LocalName;
                    }
                }

                MainWindow.InitForCustomizeQuickProperties(className, helpString, subType, propertyFilter3dSolid);
            }
            catch
            {
            }
            finally
            {
                db?.Dispose();
            }
        }

        /// <summary>
        /// Fills objectType's property collection from a sample object built in a scratch database,
        /// using the same class checks and external-reference mapping as GetSelectedObjectInfo.
        /// Errors are swallowed and the database is disposed on every path.
        /// </summary>
        internal static void GetAllProperties(ObjectType objectType)
        {
            if (string.IsNullOrEmpty(objectType?.ClassName))				
            {
				return;
			}
            Database db = null;
            try
            {
                db = new Database();
                RXClass runtime = SystemObjects.ClassDictionary.At("AcDbPropertyFilterCustomizationPE") as RXClass;
                if (null == runtime)
                {
                    return;
                }

                RXClass rxClass = string.Compare(objectType?.ClassName, "AcDbExternalReference") == 0 ?
                    (SystemObjects.ClassDictionary.At("AcDbBlockReference") as RXClass) :
                    (SystemObjects.ClassDictionary.At(objectType?.ClassName) as RXClass);

                if (null == rxClass || !QuickPropertyUtil.IsObjectType(rxClass, runtime))
                {
                    return;
                }
                if (ObjectPropertyManagerProperties.ClassIsVetoed(rxClass, false))
                {
                    return;
                }
                // A subtype is built as a dummy solid, picked by matching its GUID against
                // GetSubtypes, and takes its display name from the subtype name at that position.
                // Any other type is built through CreateEntity and later named from the object.
                ObjectSubtype objectSubtype = objectType as ObjectSubtype;
                if (null != objectSubtype)
                {
                    StringCollection subTypeGUIDCollection = new StringCollection();
                    StringCollection subTypeNameCollection = new StringCollection();
                    if (ObjectPropertyManagerProperties.GetSubtypes(rxClass, subTypeGUIDCollection, subTypeNameCollection))
                    {
                        int iMaxSubtypeCount = subTypeGUIDCollection.Count;
                        for (int i = 0; i < iMaxSubtypeCount; i++)
                        {
                            if (objectSubtype.GUID.CompareTo(subTypeGUIDCollection[i]) == 0)
                            {
                                Entity ent = null;
                                ObjectId id = Create3DSolid(i, db, ref ent);
                                ((ObjectType)objectSubtype).DisplayName = subTypeNameCollection[i];
                                GetAllProperties(rxClass, objectSubtype, id, ent);
                                
                            }
                        }
                    }
                }
                else
                {
                    Entity ent = null;
                    ObjectId id = CreateEntity(rxClass, db, ref ent);
                    if (!id.IsNull)
                    {
                        if (string.Compare(objectType.ClassName, "AcDbExternalReference") == 0)
                        {
                            ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(id);
                        }
                        GetAllProperties(rxClass, objectType, id, ent);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                db?.Dispose();
            }
		}

        /// <summary>
        /// Copies the property categories read from objectId into objectType: one
        /// ObjectPropertyCategory per non-empty category, with one property per entry, keyed by
        /// guid when dynamic and by dispid otherwise. Nothing happens for an invalid id or for a
        /// type without a property collection. A successful read with no categories returns without
        /// marking the collection initialized.
        /// </summary>
        internal static void GetAllProperties(RXClass rXClass, ObjectType objectType, ObjectId objectId, Entity entity)
        {
            if (!objectId.IsValid || null == objectType?.PropCollection)
            {
                return;
            }
            
            List<ObjectPropertyCategory> categories = new List<ObjectPropertyCategory>();
            QuickPropertyObjectInfo objINfo = new QuickPropertyObjectInfo();
            if (ObjectPropertyManagerProperties.GetProperties(objectId, objINfo))
            {
                if (objINfo.Categories.Count <= 0) return;
            }
            objINfo.LocalName = GetDisplayName(rXClass, objectId, entity);
            // Subtypes keep the name already taken from the subtype name list; only plain types
            // take the object's localized name.
            if (!(objectType is ObjectSubtype))
            {
                objectType.DisplayName = objINfo.LocalName;
            }
            try
            {
                foreach (QuickPropertyCategoryInfo catInfo in objINfo.Categories)
                {
                    // Null or empty categories are skipped, so a category with zero properties
                    // never gets an ObjectPropertyCategory.
                    if (null != catInfo?.Properties && catInfo.Properties.Count > 0)
                    {
                        ObjectPropertyCategory objPropertyCategory = new ObjectPropertyCategory(objectType, catInfo.Name, catInfo.CategoryId);
                        foreach (QuickPropertyInfo item in catInfo.Properties)
                        {
                            ObjectProperty objProperty = new ObjectProperty(objPropertyCategory, item.Name);
                            if (item.Dynamic)
                            {
                                objProperty.guid = item.Guid;
                            }
                            else
                            {
                                objProperty.dispid = item.Dispid;
                            }
                        }
                        categories.Add(objPropertyCategory);
                    }
                }
                // Initialized is set only after every category has been copied; an exception part
                // way through leaves it unset.
                objectType.PropCollection.Initialized = true;
            }
            catch (System.Exception) { }
        }
    }
}
