// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>The property list an element fills for the editor's property view (the editor's PropertyBag).</summary>
    public interface IPropertyBag
    {
        void AddProperty(object obj, string memberName, string name, Type type, string category, string description, object defaultValue, string typeEditor, PropertyConverters converter, bool readOnly);

        void AddProperty(object obj, string memberName, string name, Type type, string category, string description, object defaultValue, string typeEditor, PropertyConverters converter, string validator, bool readOnly);
    }

    /// <summary>
    /// Fills a property list with an element's properties: its id (read-only), then the properties
    /// of the macro it runs, if any, then its own. A property is a public read/write one of a
    /// simple type (string, bool, number, enum, StringCollection) declared on the element's
    /// classes; a member name is listed once, first come first served. Each is listed with its
    /// current value, its display name from the library's resources, and
    /// the editor, converter and validator the editor has for it.
    /// </summary>
    internal static class PropertyBagFiller
    {
        private const string EditorNamespace = "EvnoTec.ZaldeLix.Customization.";

        /// <summary>The editor's property editors by member name.</summary>
        private static readonly Dictionary<string, string> sEditors = new Dictionary<string, string>
        {
            { "Aliases", EditorNamespace + "AliasEditor" },
            { "Command", EditorNamespace + "LongStringEditor" },
            { "Description", EditorNamespace + "LongStringEditor" },
            { "HelpString", EditorNamespace + "LongStringEditor" },
            { "Tags", EditorNamespace + "TagsEditor" },
            { "AcceleratorShortcutKey", EditorNamespace + "KeysEditor" }
        };

        /// <summary>The editor's validators by member name.</summary>
        private static readonly Dictionary<string, string> sValidators = new Dictionary<string, string>
        {
            { "MinimumSize", EditorNamespace + "RibbonFoldSizeValidator" },
            { "MaximumSize", EditorNamespace + "RibbonFoldSizeValidator" },
            { "DefaultSize", EditorNamespace + "RibbonFoldSizeValidator" },
            { "SmallImage", EditorNamespace + "ImageFileNameValidator" },
            { "LargeImage", EditorNamespace + "ImageFileNameValidator" }
        };

        /// <summary>Enums whose converter is named otherwise than the enum.</summary>
        private static readonly Dictionary<string, PropertyConverters> sEnumConverters = new Dictionary<string, PropertyConverters>
        {
            { "RibbonRowPanelResizeStyle", PropertyConverters.RibbotRowPanelResizeStyle },
            { "YesNoIgnoreToggle", PropertyConverters.YesNoToggeState }
        };

        public static void Fill(CustomizationElement element, IPropertyBag bag)
        {
            List<string> listed = new List<string> { "ElementID" };
            bag.AddProperty(element, "ElementID", DisplayName("ElementID"), typeof(string), "Advanced", null, element.ElementID, null, PropertyConverters.None, true);
            PropertyInfo reference = Array.Find(element.GetType().GetProperties(), property => property.Name == "MenuMacroReference");
            MenuMacro menuMacro = element as MenuMacro ?? reference?.GetValue(element, null) as MenuMacro;
            if (menuMacro?.macro != null && menuMacro.macro != element)
                AddProperties(menuMacro.macro, bag, "Macro", listed);
            AddProperties(element, bag, "General", listed);
        }

        private static void AddProperties(CustomizationElement source, IPropertyBag bag, string category, List<string> listed)
        {
            foreach (PropertyInfo property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (listed.Contains(property.Name) || property.DeclaringType == typeof(ElementBase) || property.DeclaringType == typeof(VersionableElement)
                    || !property.CanRead || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0 || !IsSimple(property))
                    continue;
                listed.Add(property.Name);
                string editor;
                string validator;
                sEditors.TryGetValue(property.Name, out editor);
                PropertyConverters converter = ConverterFor(property.PropertyType);
                object value = property.GetValue(source, null);
                if (sValidators.TryGetValue(property.Name, out validator))
                    bag.AddProperty(source, property.Name, DisplayName(property.Name), property.PropertyType, category, null, value, editor, converter, validator, false);
                else
                    bag.AddProperty(source, property.Name, DisplayName(property.Name), property.PropertyType, category, null, value, editor, converter, false);
            }
        }

        /// <summary>
        /// Whether the property's type is a simple one. A type the runtime cannot load (a WPF type
        /// where there is no WPF, as under Mono) is not.
        /// </summary>
        private static bool IsSimple(PropertyInfo property)
        {
            try
            {
                Type type = property.PropertyType;
                return type == typeof(string) || type == typeof(bool) || type == typeof(int) || type == typeof(double) || type.IsEnum || type == typeof(StringCollection);
            }
            catch (Exception ex) when (ex is TypeLoadException || ex is IOException)
            {
                return false;
            }
        }

        private static PropertyConverters ConverterFor(Type type)
        {
            PropertyConverters converter;
            if (type == typeof(StringCollection))
                return PropertyConverters.StringCollection;
            if (type == typeof(bool))
                return PropertyConverters.Boolean;
            if (type.IsEnum && (sEnumConverters.TryGetValue(type.Name, out converter) || Enum.TryParse(type.Name, out converter)))
                return converter;
            return PropertyConverters.None;
        }

        private static string DisplayName(string memberName)
        {
            return LocalDbCuiResources.GetString("PROP_Name_" + memberName) ?? memberName;
        }
    }
}
