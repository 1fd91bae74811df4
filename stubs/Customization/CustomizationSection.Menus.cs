// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// The section's lookups and factories of commands, menus and toolbars, the generic element
// lookup by id, and moving items between collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class CustomizationSection
    {
        #region Lookups
        /// <summary>The command with the ElementID; null if the file has none.</summary>
        public virtual MenuMacro getMenuMacro(string uid)
        {
            if (string.IsNullOrEmpty(uid))
                return null;
            foreach (MenuMacro menuMacro in AllMenuMacros())
            {
                if (menuMacro.ElementID == uid)
                    return menuMacro;
            }
            return null;
        }

        /// <summary>The menu with the ElementID; null if the file has none.</summary>
        public virtual PopMenu getPopMenu(string uid)
        {
            return FindById(MenuGroup?.PopMenus, uid) as PopMenu;
        }

        /// <summary>The toolbar with the ElementID; null if the file has none.</summary>
        public virtual Toolbar getToolbar(string uid)
        {
            return FindById(MenuGroup?.Toolbars, uid) as Toolbar;
        }

        /// <summary>The toolbar, menu or dashboard panel with the ElementID; null if the file has none.</summary>
        public object getMenuObj(string uid)
        {
            return (object)getToolbar(uid) ?? (object)getPopMenu(uid) ?? FindById(MenuGroup?.DashboardPanelSet.Panels, uid);
        }

        /// <summary>The command of the toolbar button, from this file; null for a separator or an unknown command.</summary>
        public Macro getMacroForToolbarButton(ToolbarButton button)
        {
            return button == null ? null : getMenuMacro(button.MacroID)?.macro;
        }

        /// <summary>
        /// The first command whose alias (Macro.MacroAlia) is the given one, ignoring case, other
        /// than the command with the id macroId (null skips none); null if there is none.
        /// </summary>
        public MenuMacro findMenuMacroByMacroAlia(string macroAlia, string macroId)
        {
            if (string.IsNullOrEmpty(macroAlia))
                return null;
            foreach (MenuMacro menuMacro in AllMenuMacros())
            {
                if (menuMacro.ElementID != macroId
                    && string.Equals(menuMacro.macro?.MacroAlia, macroAlia, StringComparison.OrdinalIgnoreCase))
                    return menuMacro;
            }
            return null;
        }

        /// <summary>
        /// The element of this file with the ElementID, whatever its kind: every object the file
        /// holds is walked, field by field, as the file format saves it. Null if there is none.
        /// </summary>
        public object LookupElement(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            HashSet<object> visited = new HashSet<object>(ReferenceComparer.Instance);
            Stack<object> pending = new Stack<object>();
            pending.Push(this);
            while (pending.Count > 0)
            {
                object obj = pending.Pop();
                if (!visited.Add(obj))
                    continue;
                ElementBase element = obj as ElementBase;
                if (element != null && element != this)
                {
                    CustomizationSection section = element.CustomizationSection;
                    if (section != null && section != this)
                        continue;
                    if ((element as CustomizationElement)?.ElementID == id)
                        return element;
                }
                Array array = obj as Array;
                if (array != null)
                {
                    if (!array.GetType().GetElementType().IsValueType)
                    {
                        foreach (object item in array)
                            PushReference(pending, item);
                    }
                    continue;
                }
                foreach (FieldInfo field in GraphFile.Fields(obj.GetType()))
                    PushReference(pending, field.GetValue(obj));
            }
            return null;
        }

        private static void PushReference(Stack<object> pending, object value)
        {
            if (value != null && !(value is string) && !value.GetType().IsValueType && !(value is Delegate) && !(value is Type))
                pending.Push(value);
        }

        private static CustomizationElement FindById(CustomizationCollection collection, string uid)
        {
            if (collection == null || string.IsNullOrEmpty(uid))
                return null;
            int index = collection.IndexOf(uid);
            return index < 0 ? null : collection[index] as CustomizationElement;
        }

        private IEnumerable<MenuMacro> AllMenuMacros()
        {
            if (MenuGroup == null)
                yield break;
            foreach (MacroGroup group in MenuGroup.MacroGroups)
            {
                foreach (MenuMacro menuMacro in group.MenuMacros)
                    yield return menuMacro;
            }
        }
        #endregion

        #region Factories
        /// <summary>
        /// Makes a command with a free name ("Command1"...) in the user macro group, which is made
        /// when the file has none.
        /// </summary>
        public MenuMacro CreateNewMenuMacro()
        {
            string name = MenuContainers.FreeName("Command", IsMacroNameFree);
            return new MenuMacro(UserMacroGroup(), name);
        }

        /// <summary>
        /// The command of this file with the command's id, if the file has one; else a copy of the
        /// command, with the same id, in the user macro group. With alwaysCopy a copy with a new
        /// id is made in any case.
        /// </summary>
        public MenuMacro CloneMenuMacro(MenuMacro menuMacro, bool alwaysCopy)
        {
            if (menuMacro == null)
                return null;
            if (!alwaysCopy)
            {
                MenuMacro existing = getMenuMacro(menuMacro.ElementID);
                if (existing != null)
                    return existing;
            }
            MacroGroup group = UserMacroGroup();
            MenuMacro copy = ElementCopier.Copy(menuMacro, group);
            if (!alwaysCopy)
                copy.ElementID = menuMacro.ElementID;
            group.MenuMacros.Add(copy);
            return copy;
        }

        /// <summary>Makes a menu with a free name; a pull-down menu also gets a free alias "POP1"...</summary>
        public PopMenu CreatePopMenu(bool pullDown)
        {
            PopMenu popMenu = new PopMenu(MenuGroup);
            if (pullDown)
                popMenu.PopAlias = MenuContainers.FreeName("POP", alias => MenuContainers.FindWithAlias(MenuGroup.PopMenus, alias) == null);
            return popMenu;
        }

        /// <summary>Makes a shortcut menu with a free name ("ShortcutMenu1"...) that is also its shortcut alias.</summary>
        public PopMenu CreateShortcutMenu()
        {
            PopMenu popMenu = new PopMenu(MenuGroup);
            popMenu.Name = MenuContainers.FreeName("ShortcutMenu", MenuGroup.PopMenus.IsNameFree);
            popMenu.ShortcutAlias = MenuContainers.FreeAlias(MenuGroup.PopMenus, popMenu.Name);
            return popMenu;
        }

        private MacroGroup UserMacroGroup()
        {
            foreach (MacroGroup group in MenuGroup.MacroGroups)
            {
                if (!group.IsClassZ())
                    return group;
            }
            return new MacroGroup(MenuGroup, MacroGroup.UserGroupName);
        }

        private bool IsMacroNameFree(string name)
        {
            foreach (MenuMacro menuMacro in AllMenuMacros())
            {
                if (string.Equals(menuMacro.macro?.Name, name, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }
        #endregion

        #region Moving
        /// <summary>
        /// Moves the items from the source collection into the target one (they may be the same),
        /// in the given order, in front of insertBefore; with none, to the end.
        /// </summary>
        public void MoveItems(object source, object target, CustomizationElement insertBefore, ArrayList items)
        {
            IList from = source as IList;
            IList to = target as IList;
            if (to == null || items == null)
                return;
            if (from != null && from != to)
            {
                foreach (object item in items)
                {
                    if (from.Contains(item))
                        from.Remove(item);
                }
            }
            CustomizationCollection collection = target as CustomizationCollection;
            if (collection != null)
            {
                collection.MoveItems(insertBefore, items);
            }
            else
            {
                foreach (object item in items)
                {
                    if (to.Contains(item))
                        to.Remove(item);
                }
                int index = insertBefore == null ? -1 : to.IndexOf(insertBefore);
                if (index < 0)
                    index = to.Count;
                foreach (object item in items)
                    to.Insert(index++, item);
            }
            if (from != to && collection?.OwnerElement != null)
            {
                foreach (object item in items)
                {
                    ElementBase element = item as ElementBase;
                    if (element != null)
                        element.Parent = collection.OwnerElement;
                }
            }
        }
        #endregion
    }
}
