// Stand-in for the ZaldeLix CAD program's API (its property inspector); not part of the editor.
using System.Collections.Generic;
using System.Collections.Specialized;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.Internal.PropertyInspector
{
    /// <summary>
    /// What the property inspector knows of the runtime classes: their display names, subtypes
    /// and property categories, read from the stand-in's class table (ClassTable).
    /// </summary>
    public static class ObjectPropertyManagerProperties
    {
        /// <summary>The display name of a block reference that stands for an external reference.</summary>
        private const string ExternalReferenceName = "External Reference";

        /// <summary>Fills the subtypes' GUIDs and names, in order; false when the class has none.</summary>
        public static bool GetSubtypes(RXClass rxClass, StringCollection guids, StringCollection names)
        {
            ClassTable.Subtype[] subtypes = rxClass?.Subtypes;
            if (subtypes == null || subtypes.Length == 0)
                return false;
            foreach (ClassTable.Subtype subtype in subtypes)
            {
                guids.Add(subtype.Guid);
                names.Add(subtype.Name);
            }
            return true;
        }

        /// <summary>
        /// Fills the categories of the entity of that id: those of its class and its base classes,
        /// base first, then those of a solid's subtype. False when the id names no entity.
        /// </summary>
        public static bool GetProperties(ObjectId id, QuickPropertyObjectInfo info)
        {
            Entity entity = Database.Lookup(id) as Entity;
            if (entity == null || entity.IsErased || info == null)
                return false;
            List<RXClass> chain = new List<RXClass>();
            for (RXClass c = entity.Class; c != null; c = c.Parent)
                chain.Insert(0, c);
            foreach (RXClass c in chain)
                AddCategories(info, c.Categories);
            Solid3d solid = entity as Solid3d;
            ClassTable.Subtype[] subtypes = entity.Class.Subtypes;
            if (solid != null && subtypes != null && solid.SubtypeIndex >= 0 && solid.SubtypeIndex < subtypes.Length)
                AddCategories(info, subtypes[solid.SubtypeIndex].Categories);
            return true;
        }

        /// <summary>Fills the General category that every entity has.</summary>
        public static void GetEntityProperties(QuickPropertyCategoryInfo category)
        {
            RXClass entityClass = RXObject.GetClass(typeof(Entity));
            foreach (ClassTable.Category entry in entityClass.Categories)
            {
                if (entry.Id == ClassTable.GeneralCategoryId)
                    Fill(category, entry);
            }
        }

        /// <summary>The display name of an entity, or of the entity of an ObjectId; "" when there is none.</summary>
        public static string GetDisplayName(object obj)
        {
            Entity entity = obj is ObjectId ? Database.Lookup((ObjectId)obj) as Entity : obj as Entity;
            if (entity == null)
                return "";
            if ((entity as BlockReference)?.IsXref == true)
                return ExternalReferenceName;
            return entity.Class?.DisplayName ?? "";
        }

        /// <summary>
        /// Whether quick properties leave the class out. The stand-in's table marks such classes;
        /// it has no transient classes, so the flag that includes them changes nothing.
        /// </summary>
        public static bool ClassIsVetoed(RXClass rxClass, bool includeTransientObjects)
        {
            return rxClass != null && rxClass.IsVetoed;
        }

        /// <summary>Shapes the solid as the subtype at that position of GetSubtypes' list; false when there is none.</summary>
        public static bool CreateDummySolid(Solid3d solid, int subtypeIndex)
        {
            ClassTable.Subtype[] subtypes = RXObject.GetClass(typeof(Solid3d))?.Subtypes;
            if (solid == null || subtypes == null || subtypeIndex < 0 || subtypeIndex >= subtypes.Length)
                return false;
            solid.SubtypeIndex = subtypeIndex;
            return true;
        }

        /// <summary>Whether the class is a block element (AcDbBlockElement or derived from it).</summary>
        public static bool IsDerivedFromBlockElement(RXClass rxClass)
        {
            for (RXClass c = rxClass; c != null; c = c.Parent)
            {
                if (c.Name == "AcDbBlockElement")
                    return true;
            }
            return false;
        }

        /// <summary>Whether an entity of the class needs a block of its own (any block reference does).</summary>
        public static bool IsNeedFixedBlockTableRecord(RXClass rxClass, Entity entity)
        {
            RXClass blockReference = RXObject.GetClass(typeof(BlockReference));
            return rxClass != null && rxClass.IsDerivedFrom(blockReference);
        }

        /// <summary>
        /// Creates the entities that need the program's own making (none in the stand-in): gives a
        /// null id and leaves the entity, so the caller creates the entity itself.
        /// </summary>
        public static ObjectId TryToCreateEnt(RXClass rxClass, Database database, ref Entity entity, string xData)
        {
            return ObjectId.Null;
        }

        private static void AddCategories(QuickPropertyObjectInfo info, ClassTable.Category[] entries)
        {
            if (entries == null)
                return;
            foreach (ClassTable.Category entry in entries)
            {
                QuickPropertyCategoryInfo category = new QuickPropertyCategoryInfo();
                Fill(category, entry);
                info.Categories.Add(category);
            }
        }

        private static void Fill(QuickPropertyCategoryInfo category, ClassTable.Category entry)
        {
            category.CategoryId = entry.Id;
            category.Name = entry.Name;
            foreach (string name in entry.Properties)
                category.Properties.Add(new QuickPropertyInfo { Name = name, Dispid = ClassTable.Dispid(name) });
        }
    }
}
