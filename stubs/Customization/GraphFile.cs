// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// The stand-in's own file format: a plain XML list of the objects of a section, their fields and
// references. It is not the CUIX format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Writes and reads an object graph as XML: one "o" element an object with its fields; a
    /// field holds a value ("v") or the id of another object ("r"). Delegates and fields marked
    /// NonSerialized are left out.
    /// </summary>
    public static class GraphFile
    {
        /// <summary>The instance fields of a type and its bases that the file keeps.</summary>
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.FieldType.IsPointer)
                        yield return field;
                }
            }
        }

        private static bool IsValue(object value)
        {
            return value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is decimal || value is DateTime;
        }

        public static void Write(object root, string fileName)
        {
            var ids = new Dictionary<object, int>(ReferenceComparer.Instance);
            var queue = new List<object>();
            Func<object, int> idOf = o =>
            {
                int id;
                if (!ids.TryGetValue(o, out id))
                {
                    id = queue.Count;
                    ids[o] = id;
                    queue.Add(o);
                }
                return id;
            };
            idOf(root);
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("graph");
                for (int i = 0; i < queue.Count; i++)
                {
                    object obj = queue[i];
                    Type type = obj.GetType();
                    writer.WriteStartElement("o");
                    writer.WriteAttributeString("t", type.AssemblyQualifiedName);
                    Array array = obj as Array;
                    if (array != null)
                    {
                        writer.WriteAttributeString("n", array.Length.ToString(CultureInfo.InvariantCulture));
                        for (int k = 0; k < array.Length; k++)
                            WriteSlot(writer, "e", k.ToString(CultureInfo.InvariantCulture), array.GetValue(k), idOf);
                    }
                    else
                    {
                        WriteFields(writer, obj, idOf);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private static void WriteFields(XmlWriter writer, object obj, Func<object, int> idOf)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
                WriteSlot(writer, "f", field.DeclaringType.Name + "." + field.Name, field.GetValue(obj), idOf);
        }

        private static void WriteSlot(XmlWriter writer, string element, string name, object value, Func<object, int> idOf)
        {
            if (value == null || value is Delegate || value is IntPtr || value is Type)
                return;
            writer.WriteStartElement(element);
            writer.WriteAttributeString("n", name);
            if (IsValue(value))
            {
                writer.WriteAttributeString("t", value.GetType().AssemblyQualifiedName);
                writer.WriteAttributeString("v", Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value.GetType().IsValueType)
            {
                writer.WriteAttributeString("t", value.GetType().AssemblyQualifiedName);
                WriteFields(writer, value, idOf);
            }
            else
            {
                writer.WriteAttributeString("r", idOf(value).ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }

        /// <summary>Reads the graph; a given root object is filled in place of the first object.</summary>
        public static object Read(string fileName, object root = null)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            List<XmlElement> nodes = doc.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
            object[] objects = new object[nodes.Count];
            if (objects.Length > 0)
                objects[0] = root;
            for (int i = root == null ? 0 : 1; i < nodes.Count; i++)
            {
                Type type = Type.GetType(nodes[i].GetAttribute("t"), true);
                objects[i] = type.IsArray
                    ? Array.CreateInstance(type.GetElementType(), int.Parse(nodes[i].GetAttribute("n"), CultureInfo.InvariantCulture))
                    : FormatterServices.GetUninitializedObject(type);
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                Array array = objects[i] as Array;
                foreach (XmlElement slot in nodes[i].ChildNodes.OfType<XmlElement>())
                {
                    if (array != null)
                        array.SetValue(ReadSlot(slot, objects), int.Parse(slot.GetAttribute("n"), CultureInfo.InvariantCulture));
                    else
                        SetField(objects[i], slot, objects);
                }
            }
            return objects.Length > 0 ? objects[0] : null;
        }

        private static void SetField(object obj, XmlElement slot, object[] objects)
        {
            string name = slot.GetAttribute("n");
            FieldInfo field = Fields(obj.GetType()).FirstOrDefault(f => f.DeclaringType.Name + "." + f.Name == name);
            field?.SetValue(obj, ReadSlot(slot, objects));
        }

        private static object ReadSlot(XmlElement slot, object[] objects)
        {
            if (slot.HasAttribute("r"))
                return objects[int.Parse(slot.GetAttribute("r"), CultureInfo.InvariantCulture)];
            Type type = Type.GetType(slot.GetAttribute("t"), true);
            if (slot.HasAttribute("v"))
            {
                string text = slot.GetAttribute("v");
                if (type.IsEnum)
                    return Enum.Parse(type, text);
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            object boxed = FormatterServices.GetUninitializedObject(type);
            foreach (XmlElement field in slot.ChildNodes.OfType<XmlElement>())
                SetField(boxed, field, objects);
            return boxed;
        }
    }
}
