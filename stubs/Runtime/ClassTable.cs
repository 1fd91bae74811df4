// Stand-in for the ZaldeLix CAD program's API (its runtime classes); not part of the editor.
using System.Collections.Generic;
using EvnoTec.ZaldeLix.DatabaseServices;

namespace EvnoTec.ZaldeLix.Runtime
{
    /// <summary>
    /// The stand-in's table of runtime classes: a handful of entity classes with their base class,
    /// DXF name, display name, the object they create, their property categories and, for the 3D
    /// solid, its subtypes. SystemObjects.ClassDictionary and the property inspector answer from it.
    /// </summary>
    internal static class ClassTable
    {
        /// <summary>The id of the General category that every entity has.</summary>
        internal const int GeneralCategoryId = -12;

        private static readonly List<string> sPropertyNames = new List<string>();

        /// <summary>A property category: id, name and property names (dispatch ids follow the names).</summary>
        internal sealed class Category
        {
            public Category(int id, string name, params string[] properties)
            {
                Id = id;
                Name = name;
                Properties = properties;
            }

            public int Id { get; private set; }

            public string Name { get; private set; }

            public string[] Properties { get; private set; }
        }

        /// <summary>A subtype: its GUID, its name and its own categories.</summary>
        internal sealed class Subtype
        {
            public Subtype(string guid, string name, params Category[] categories)
            {
                Guid = guid;
                Name = name;
                Categories = categories;
            }

            public string Guid { get; private set; }

            public string Name { get; private set; }

            public Category[] Categories { get; private set; }
        }

        /// <summary>The dispatch id of a property: the same name has the same id in every class.</summary>
        internal static int Dispid(string propertyName)
        {
            int index = sPropertyNames.IndexOf(propertyName);
            if (index < 0)
            {
                sPropertyNames.Add(propertyName);
                index = sPropertyNames.Count - 1;
            }
            return index + 1;
        }

        internal static Dictionary Build()
        {
            Dictionary classes = new Dictionary();
            RXClass rxObject = classes.Add(new RXClass("AcRxObject", null, null, typeof(RXObject), null));
            RXClass dbObject = classes.Add(new RXClass("AcDbObject", rxObject, null, typeof(DBObject), null));
            RXClass entity = classes.Add(new RXClass("AcDbEntity", dbObject, null, typeof(Entity), null)
            {
                Categories = new[] { new Category(GeneralCategoryId, "General", "Color", "Layer", "Linetype", "Lineweight") }
            });
            classes.Add(new RXClass("AcDbVertex", entity, "VERTEX", typeof(Vertex), () => new Vertex()) { DisplayName = "Vertex" });
            classes.Add(new RXClass("AcDbLine", entity, "LINE", null, () => new Entity())
            {
                DisplayName = "Line",
                Categories = new[] { new Category(-13, "Geometry", "Start X", "Start Y", "End X", "End Y", "Length") }
            });
            classes.Add(new RXClass("AcDbCircle", entity, "CIRCLE", null, () => new Entity())
            {
                DisplayName = "Circle",
                Categories = new[] { new Category(-13, "Geometry", "Center X", "Center Y", "Radius", "Area") }
            });
            classes.Add(new RXClass("AcDbText", entity, "TEXT", null, () => new Entity())
            {
                DisplayName = "Text",
                Categories = new[] { new Category(-14, "Text", "Contents", "Style", "Height", "Rotation") }
            });
            classes.Add(new RXClass("AcDbBlockReference", entity, "INSERT", typeof(BlockReference), () => new BlockReference())
            {
                DisplayName = "Block Reference",
                Categories = new[] { new Category(-15, "Misc", "Name", "Rotation", "Scale") }
            });
            classes.Add(new RXClass("AcDb3dSolid", entity, "3DSOLID", typeof(Solid3d), () => new Solid3d())
            {
                DisplayName = "3D Solid",
                Subtypes = new[]
                {
                    new Subtype("{0B5E2F6A-3C1D-4E8F-9A0B-1C2D3E4F5A01}", "Box", new Category(-13, "Geometry", "Length", "Width", "Height")),
                    new Subtype("{0B5E2F6A-3C1D-4E8F-9A0B-1C2D3E4F5A02}", "Cylinder", new Category(-13, "Geometry", "Radius", "Height")),
                    new Subtype("{0B5E2F6A-3C1D-4E8F-9A0B-1C2D3E4F5A03}", "Sphere", new Category(-13, "Geometry", "Radius"))
                }
            });
            classes.Add(new RXClass("AcDbViewport", entity, "VIEWPORT", null, () => new Entity()) { DisplayName = "Viewport", IsVetoed = true });
            classes.Add(new RXClass("AcDbPropertyFilterCustomizationPE", rxObject, null, null, null));
            return classes;
        }
    }
}
