// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Deep copy of an element with what it owns: its child elements (whose Parent is a copied
    /// element), its collections and lists. Other elements it refers to are shared, event
    /// subscribers are dropped and every copied element gets a new id.
    /// </summary>
    public static class ElementCopier
    {
        public static T Copy<T>(T source, CustomizationElement newParent) where T : CustomizationElement
        {
            var map = new Dictionary<object, object>(ReferenceComparer.Instance);
            T copy = (T)CopyObject(source, map);
            foreach (object copied in map.Values)
            {
                CustomizationElement element = copied as CustomizationElement;
                if (element != null)
                    element.ElementID = element.NewElementID();
            }
            copy.CustomizationSection = null;
            copy.Parent = newParent;
            return copy;
        }

        private static object CopyObject(object obj, Dictionary<object, object> map)
        {
            Type type = obj.GetType();
            if (type.IsArray)
            {
                Array source = (Array)obj;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                map[obj] = array;
                for (int i = 0; i < source.Length; i++)
                    array.SetValue(CopyReference(source.GetValue(i), map), i);
                return array;
            }
            object clone = FormatterServices.GetUninitializedObject(type);
            map[obj] = clone;
            foreach (FieldInfo field in GraphFile.Fields(type))
                field.SetValue(clone, CopyReference(field.GetValue(obj), map));
            return clone;
        }

        private static object CopyReference(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Type)
                return value;
            if (value is Delegate)
                return null;
            object copied;
            if (map.TryGetValue(value, out copied))
                return copied;
            ElementBase element = value as ElementBase;
            if (element != null && (element.Parent == null || !map.ContainsKey(element.Parent)))
                return value;
            CustomizationCollection collection = value as CustomizationCollection;
            if (collection != null && (collection.OwnerElement == null || !map.ContainsKey(collection.OwnerElement)))
                return value;
            return CopyObject(value, map);
        }
    }

    /// <summary>Compares objects by reference.</summary>
    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
