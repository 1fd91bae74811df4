// Tests of the quick-properties logic (QuickPropertyUtil, ObjectTypeCollectionTree,
// EditObjectTypeCollectionTree) on the stand-in's runtime classes and object types.
using System.Collections;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.DatabaseServices;
using Xunit;
using RXClass = EvnoTec.ZaldeLix.Runtime.RXClass;
using SystemObjects = EvnoTec.ZaldeLix.Runtime.SystemObjects;

namespace ObbeVo.Tests
{
    /// <summary>
    /// Shares the "static state" collection because the runtime's class dictionary and
    /// QuickPropertyUtil are reached through static members.
    /// </summary>
    [Collection("static state")]
    public class QuickPropertyTests
    {
        /// <summary>
        /// Subtype GUIDs that the runtime knows as Box, Cylinder and Sphere, as the naming and
        /// ordering tests below show.
        /// </summary>
        private const string BoxGuid = "{0B5E2F6A-3C1D-4E8F-9A0B-1C2D3E4F5A01}";
        private const string CylinderGuid = "{0B5E2F6A-3C1D-4E8F-9A0B-1C2D3E4F5A02}";
        private const string SphereGuid = "{0B5E2F6A-3C1D-4E8F-9A0B-1C2D3E4F5A03}";
        /// <summary>
        /// Category ids of the general and geometry categories, as FindWithNameAndCatid and
        /// categoryId report them.
        /// </summary>
        private const int General = -12;
        private const int Geometry = -13;

        /// <summary>
        /// Each test gets a fresh group, so its object type list starts empty. The ObjectType
        /// constructor puts each new type into that list, as the sort test shows by finding all
        /// three types there.
        /// </summary>
        private readonly MenuGroup mGroup = new CustomizationSection().MenuGroup;

        private ObjectTypeCollection Types
        {
            get { return mGroup.QuickPropertiesObjectTypes; }
        }

        private ObjectType NewType(string className, string displayName = null)
        {
            return new ObjectType(mGroup, className, displayName, false);
        }

        private ObjectSubtype NewSubtype(ObjectType parent, string guid, string displayName = null)
        {
            // The subtype takes its parent's class name and is added to the parent's SubtypeList
            // here.
            ObjectSubtype subtype = new ObjectSubtype(mGroup, parent.ClassName, displayName, guid, parent);
            parent.SubtypeList.Add(subtype);
            return subtype;
        }

        /// <summary>The general type with its properties, Color set, as the quick-properties view makes it.</summary>
        private ObjectType NewGeneralType()
        {
            ObjectType general = NewType("AcDbEntity", "General");
            QuickPropertyUtil.GetEntityProperties(general);
            // A state of 1 marks the property as set. The reset and initialize tests copy exactly
            // this Color setting onto other types.
            general.PropCollection.FindWithNameAndCatid("Color", General).state = 1;
            return general;
        }

        private static RXClass Class(string name)
        {
            // Looks the runtime class up by name; the cast throws if the entry found is not an
            // RXClass.
            return (RXClass)SystemObjects.ClassDictionary.At(name);
        }

        private static string[] Names(IEnumerable list)
        {
            return list.Cast<ObjectPropertyBase>().Select(p => p.Name).ToArray();
        }

        private static int[] States(ObjectType type, int categoryId, params string[] names)
        {
            return names.Select(n => type.PropCollection.FindWithNameAndCatid(n, categoryId).state).ToArray();
        }

        // The job that builds an object type's property list when it is first shown.
        [Fact]
        public void GetAllProperties_BuildsTheCategoriesOfASampleObject()
        {
            ObjectType line = NewType("AcDbLine");

            QuickPropertyUtil.GetAllProperties(line);

            // The display name is filled in from a sample object, and the two categories are built
            // with the geometry properties in this order. Color gets a nonzero dispid, and the
            // list is marked initialized.
            Assert.Equal("Line", line.DisplayName);
            Assert.Equal(new[] { "General", "Geometry" }, Names(line.PropCollection));
            Assert.Equal(new[] { "Start X", "Start Y", "End X", "End Y", "Length" },
                Names(((ObjectPropertyCategory)line.PropCollection[1]).PropertyList));
            Assert.NotEqual(0, ((ObjectProperty)line.PropCollection.FindWithNameAndCatid("Color", General)).dispid);
            Assert.True(line.PropCollection.Initialized);
        }

        [Fact]
        public void GetAllProperties_OfASubtype_TakesTheSubtypesNameAndProperties()
        {
            ObjectSubtype cylinder = NewSubtype(NewType("AcDb3dSolid"), CylinderGuid);

            QuickPropertyUtil.GetAllProperties(cylinder);

            // The Cylinder GUID makes the subtype's name and its geometry properties come from
            // that shape rather than from the plain solid.
            Assert.Equal("Cylinder", cylinder.DisplayName);
            Assert.Equal(new[] { "Radius", "Height" }, Names(((ObjectPropertyCategory)cylinder.PropCollection[1]).PropertyList));
        }

        [Fact]
        public void GetAllProperties_OfAnExternalReference_UsesAnXrefBlockReference()
        {
            ObjectType xref = NewType("AcDbExternalReference");

            QuickPropertyUtil.GetAllProperties(xref);

            Assert.Equal("External Reference", xref.DisplayName);
            // An external reference gets the categories General and Misc rather than a geometry
            // category.
            Assert.Equal(new[] { "General", "Misc" }, Names(xref.PropCollection));
        }

        [Theory]
        [InlineData("AcDbViewport")]
        [InlineData("AcDbVertex")]
        [InlineData("AcDbNoSuchClass")]
        [InlineData("")]
        public void GetAllProperties_LeavesVetoedUnknownAndNonObjectClassesEmpty(string className)
        {
            ObjectType type = NewType(className);

            QuickPropertyUtil.GetAllProperties(type);

            // A vetoed, unknown, non-object or empty class name adds no categories, and the list
            // stays uninitialized.
            Assert.Empty(type.PropCollection);
            Assert.False(type.PropCollection.Initialized);
        }

        [Fact]
        public void GetEntityProperties_GivesTheGeneralCategoryOfTheType()
        {
            ObjectType general = NewType("AcDbEntity", "General");

            ObjectPropertyCategory category = QuickPropertyUtil.GetEntityProperties(general);

            // The category returned is the very one placed first in the type's list, with id -12
            // and the four general properties in this order.
            Assert.Same(category, general.PropCollection[0]);
            Assert.Equal(General, category.categoryId);
            Assert.Equal(new[] { "Color", "Layer", "Linetype", "Lineweight" }, Names(category.PropertyList));
        }

        [Theory]
        [InlineData("AcDbLine", true)]
        [InlineData("AcDbEntity", true)]
        [InlineData("AcDbVertex", false)]
        [InlineData("AcDbObject", false)]
        public void IsObjectType_TakesEntitiesButVertices(string className, bool expected)
        {
            // Checked against the customization filter class: lines and the plain entity class
            // pass, while vertices and the base object class do not.
            Assert.Equal(expected, QuickPropertyUtil.IsObjectType(Class(className), Class("AcDbPropertyFilterCustomizationPE")));
        }

        // Name sources in order: the object id, the entity given, a new object, the class name.
        [Fact]
        public void GetDisplayName_TakesTheIdThenTheEntityThenANewObjectThenTheClassName()
        {
            Entity line = null;
            // CreateEntity adds a new line to a new database and returns its id. That id's name
            // wins over the circle passed alongside it.
            ObjectId lineId = QuickPropertyUtil.CreateEntity(Class("AcDbLine"), new Database(), ref line);
            Entity circle = (Entity)Class("AcDbCircle").Create();

            Assert.Equal("Line", QuickPropertyUtil.GetDisplayName(Class("AcDbText"), lineId, circle));
            // Worked order: without an id, the circle's own name is taken. With neither, a new
            // Text object gives "Text". A plain Entity passed in stops the search before that step
            // and falls back to the class name "AcDbText". For the base object class the result is
            // empty rather than the class name.
            Assert.Equal("Circle", QuickPropertyUtil.GetDisplayName(Class("AcDbText"), ObjectId.Null, circle));
            Assert.Equal("Text", QuickPropertyUtil.GetDisplayName(Class("AcDbText"), ObjectId.Null, null));
            Assert.Equal("AcDbText", QuickPropertyUtil.GetDisplayName(Class("AcDbText"), ObjectId.Null, new Entity()));
            Assert.Equal("", QuickPropertyUtil.GetDisplayName(Class("AcDbObject"), ObjectId.Null, null));
        }

        [Fact]
        public void SortByDisplayName_SortsTheTypes_AndSubtypesInTheSystemsOrder()
        {
            NewType("AcDbText", "Text");
            NewType("AcDbCircle", "Circle");
            ObjectType solid = NewType("AcDb3dSolid", "3D Solid");
            NewSubtype(solid, SphereGuid);
            NewSubtype(solid, CylinderGuid);
            NewSubtype(solid, BoxGuid);

            // "3D Solid" sorts before "Circle" and "Text". The subtypes, added as Sphere,
            // Cylinder, Box, come out as Box, Cylinder, Sphere.
            QuickPropertyUtil.SortByDisplayName(Types);

            Assert.Equal(new[] { "3D Solid", "Circle", "Text" }, Types.Cast<ObjectType>().Select(t => t.DisplayName));
            Assert.Equal(new[] { BoxGuid, CylinderGuid, SphereGuid }, solid.SubtypeList.Select(s => s.GUID));
        }

        // The reset button: every general property takes the general type's state, subtypes too.
        [Fact]
        public void ResetToGeneralSettings_CopiesTheGeneralStates_ToTheTypeAndItsSubtypes()
        {
            NewGeneralType();
            ObjectType solid = NewType("AcDb3dSolid");
            ObjectSubtype box = NewSubtype(solid, BoxGuid);
            // Both the type and the subtype get their full property lists before their states are
            // changed.
            QuickPropertyUtil.GetAllProperties(solid);
            QuickPropertyUtil.GetAllProperties(box);
            solid.PropCollection.FindWithNameAndCatid("Layer", General).state = 1;
            box.PropCollection.FindWithNameAndCatid("Layer", General).state = 1;
            box.PropCollection.FindWithNameAndCatid("Width", Geometry).state = 1;

            // Worked case: the general type has only Color set. After the reset, Color is 1 and
            // Layer is back to 0 on both the solid and the box, while the box's geometry Width
            // stays 1, so only general-category states are copied.
            QuickPropertyUtil.ResetToGeneralSettings(solid, Types);

            Assert.Equal(new[] { 1, 0, 0 }, States(solid, General, "Color", "Layer", "Linetype"));
            Assert.Equal(new[] { 1, 0, 0 }, States(box, General, "Color", "Layer", "Linetype"));
            Assert.Equal(new[] { 1 }, States(box, Geometry, "Width"));
        }

        // A type added to the list gets the general properties that are set, and keeps its own.
        [Fact]
        public void InitializeObjectTypeToGeneralSettings_SetsWhatTheGeneralTypeSets()
        {
            NewGeneralType();
            ObjectType line = NewType("AcDbLine");
            QuickPropertyUtil.GetAllProperties(line);
            line.PropCollection.FindWithNameAndCatid("Layer", General).state = 1;

            // Worked case: Color 1 comes from the general type, Layer 1 is the line's own and
            // stays, and Linetype 0 stays 0.
            QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(line, Types);

            Assert.Equal(new[] { 1, 1, 0 }, States(line, General, "Color", "Layer", "Linetype"));
        }

        [Fact]
        public void SetObjectType_AddsTheReportedCategories_DynamicPropertiesByGuid()
        {
            ObjectType line = NewType("AcDbLine");
            QuickPropertyObjectInfo info = new QuickPropertyObjectInfo();
            QuickPropertyCategoryInfo category = new QuickPropertyCategoryInfo { CategoryId = -20, Name = "Custom" };
            category.Properties.Add(new QuickPropertyInfo { Name = "Depth", Dispid = 40 });
            category.Properties.Add(new QuickPropertyInfo { Name = "Tag", Dispid = 41, Dynamic = true, Guid = "{TAG}" });
            info.Categories.Add(category);

            // SetObjectType returns the type it fills. A static property keeps its dispid and no
            // GUID; a dynamic one keeps its GUID and gets dispid 0 although 41 was reported. A
            // null info gives null.
            Assert.Same(line, QuickPropertyUtil.SetObjectType(line, Types, info));
            ObjectProperty depth = (ObjectProperty)line.PropCollection.FindWithNameAndCatid("Depth", -20);
            ObjectProperty tag = (ObjectProperty)line.PropCollection.FindWithNameAndCatid("Tag", -20);
            Assert.Equal(40, depth.dispid);
            Assert.Null(depth.guid);
            Assert.Equal("{TAG}", tag.guid);
            Assert.Equal(0, tag.dispid);
            Assert.Null(QuickPropertyUtil.SetObjectType(line, Types, null));
        }

        // The tree of a file's quick-property types: known classes renamed, unknown ones disabled.
        [Fact]
        public void ObjectTypeTree_KeepsTheFilesEntityTypes_AsTheSystemNamesThem()
        {
            ObjectType line = NewType("AcDbLine", "old");
            ObjectType xref = NewType("AcDbExternalReference");
            ObjectType unknown = NewType("AcDbNoSuchClass", "Gone");
            ObjectSubtype gone = NewSubtype(unknown, "{GONE}", "g");
            NewType("Feature").IsEntityType = false;
            ObjectTypeCollectionTree tree = new ObjectTypeCollectionTree();

            // Adding the same list twice adds no duplicates, and a null list is ignored. The
            // non-entity "Feature" type is left out.
            tree.AddObjectTypesParsedFromCUIFile(Types);
            tree.AddObjectTypesParsedFromCUIFile(Types);
            tree.AddObjectTypesParsedFromCUIFile(null);

            Assert.Equal(new[] { line, xref, unknown }, tree.ObjectTypeList.Cast<ObjectType>());
            // A known class takes the system's name over the file's, so "old" becomes "Line". An
            // unknown class keeps its subtypes, but it and they are disabled and the class is
            // marked changed.
            Assert.Equal("Line", line.DisplayName);
            Assert.Equal("External Reference", xref.DisplayName);
            Assert.False(unknown.isEnabled);
            Assert.Equal(StateIds.Changed, unknown.state);
            Assert.Equal(new[] { gone }, unknown.SubtypeList);
            Assert.False(gone.isEnabled);
            // Lookup is by class name and returns the very type from the file; the left-out type
            // is not found.
            Assert.Same(line, tree.GetObjectType("AcDbLine"));
            Assert.Null(tree.GetObjectType("Feature"));
        }

        // Subtypes the system knows are renamed and moved to the end in the system's order.
        [Fact]
        public void ObjectTypeTree_RenamesAndReordersTheKnownSubtypes()
        {
            ObjectType solid = NewType("AcDb3dSolid");
            ObjectSubtype sphere = NewSubtype(solid, SphereGuid, "s");
            ObjectSubtype other = NewSubtype(solid, "{OTHER}", "o");
            ObjectSubtype box = NewSubtype(solid, BoxGuid, "b");

            new ObjectTypeCollectionTree().AddObjectTypesParsedFromCUIFile(Types);

            // Worked case: the list sphere, other, box becomes other, box, sphere, with the names
            // "o", "Box" and "Sphere".
            Assert.Equal(new[] { other, box, sphere }, solid.SubtypeList);
            Assert.Equal(new[] { "o", "Box", "Sphere" }, solid.SubtypeList.Select(s => s.DisplayName));
        }

        // The "edit object type list" window's list: every entity class the system offers, once.
        [Fact]
        public void EditTree_OffersEachObjectClassWithItsSubtypes_AndTheExternalReference()
        {
            EditObjectTypeCollectionTree tree = new EditObjectTypeCollectionTree();

            // The file lists no types yet, so after sorting the edit list holds six classes, with
            // the solid's three subtypes under the first.
            tree.CreateObjectTypeList(Types);
            tree.SortByName();

            CUIObjectType[] entries = tree.ObjectTypeList.Cast<CUIObjectType>().ToArray();
            Assert.Equal(new[] { "3D Solid", "Block Reference", "Circle", "External Reference", "Line", "Text" },
                entries.Select(t => t.DisplayName));
            Assert.Equal(new[] { "Box", "Cylinder", "Sphere" }, entries[0].SubTypes.Select(s => s.DisplayName));
            // Count is zero for each entry because the file lists none of these classes.
            Assert.All(entries, t => Assert.Equal(0, t.Count));
            Assert.True(tree.HasObjectType("AcDbExternalReference"));
        }

        // Classes the file lists already keep its names; their saved subtypes are disabled.
        [Fact]
        public void EditTree_MarksTheTypesAndSubtypesTheFileHasAlready()
        {
            NewType("AcDbCircle", "Round");
            ObjectSubtype box = NewSubtype(NewType("AcDb3dSolid", "Solid"), BoxGuid, "old");
            EditObjectTypeCollectionTree tree = new EditObjectTypeCollectionTree();

            tree.CreateObjectTypeList(Types);
            // A second call with null adds nothing, so each class still appears once and Circle's
            // count stays 1.
            tree.CreateObjectTypeList(null);

            CUIObjectType[] entries = tree.ObjectTypeList.Cast<CUIObjectType>().ToArray();
            CUIObjectType circle = entries.Single(t => t.ClassName == "AcDbCircle");
            CUIObjectType solid = entries.Single(t => t.ClassName == "AcDb3dSolid");
            // Worked case: the circle entry shows "Round" with a count of 1, while the file's own
            // box subtype object is renamed to "Box" even though type names are kept.
            Assert.Equal("Round", circle.DisplayName);
            Assert.Equal(1, circle.Count);
            Assert.Equal("Box", box.DisplayName);
            // The Box subtype the file already holds comes first in the system order and is the
            // only one not enabled.
            Assert.Equal(new[] { BoxGuid, CylinderGuid, SphereGuid }, solid.SubTypes.Select(s => s.GUID));
            Assert.Equal(CUIObjectSubType.ObjectState.Disabled, solid.SubTypes[0].State);
            Assert.Equal(new[] { false, true, true }, solid.SubTypes.Select(s => s.IsEnabled));
        }
    }
}
