// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
// What the collections of toolbars, menus, tool panels and dashboard panels share: aliases, free
// names, and cloning with name and alias clashes resolved.
using System;
using System.Collections;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>An element known by aliases as well as by its name.</summary>
    internal interface IAliasContainer
    {
        StringCollection Aliases { get; }

        /// <summary>Replaces one alias by another, wherever the element keeps it.</summary>
        void RenameAlias(string oldAlias, string newAlias);
    }

    /// <summary>Helpers of the containers' collections.</summary>
    internal static class MenuContainers
    {
        /// <summary>The aliases of all elements of the collection, in order.</summary>
        public static StringCollection AllAliases(CustomizationCollection collection)
        {
            StringCollection aliases = new StringCollection();
            foreach (object item in collection)
            {
                StringCollection itemAliases = (item as IAliasContainer)?.Aliases;
                if (itemAliases == null)
                    continue;
                foreach (string alias in itemAliases)
                    aliases.Add(alias);
            }
            return aliases;
        }

        /// <summary>The first element of the collection that has the alias, ignoring case; null if none has.</summary>
        public static CustomizationElement FindWithAlias(CustomizationCollection collection, string alias)
        {
            if (string.IsNullOrEmpty(alias))
                return null;
            foreach (object item in collection)
            {
                StringCollection itemAliases = (item as IAliasContainer)?.Aliases;
                if (itemAliases == null)
                    continue;
                foreach (string itemAlias in itemAliases)
                {
                    if (string.Equals(itemAlias, alias, StringComparison.OrdinalIgnoreCase))
                        return item as CustomizationElement;
                }
            }
            return null;
        }

        /// <summary>The first of "prefix1", "prefix2"... that the check finds free.</summary>
        public static string FreeName(string prefix, Predicate<string> isFree)
        {
            int n = 1;
            while (!isFree(prefix + n))
                n++;
            return prefix + n;
        }

        /// <summary>The alias itself when no element has it, else the first free "alias_2", "alias_3"...</summary>
        public static string FreeAlias(CustomizationCollection collection, string alias)
        {
            if (FindWithAlias(collection, alias) == null)
                return alias;
            int n = 2;
            while (FindWithAlias(collection, alias + "_" + n) != null)
                n++;
            return alias + "_" + n;
        }

        /// <summary>
        /// Inserts a copy of the source in front of insertBefore (at the end with none). A name
        /// clash goes as CustomizationCollection.CloneElement resolves it (Fail gives null,
        /// ThrowException throws DuplicateContainerException(name)). Then an alias of the source
        /// that another element has (not the one a Replace removes) gives null with Fail and throws
        /// DuplicateContainerException(name, alias) with ThrowException; otherwise, as for a copy
        /// beside its source, the copy takes a free alias instead. A copy from another file takes
        /// the commands its buttons and items run into this file.
        /// </summary>
        public static CustomizationElement Clone(CustomizationCollection collection, CustomizationElement source, object insertBefore, ref ContainerCloneAction action)
        {
            if (source == null)
                return null;
            CustomizationElement clash = source.Name == null ? null : collection.FindByName(source.Name);
            if (clash == source)
                clash = null;
            if (clash != null && action == ContainerCloneAction.Fail)
                return null;
            if (clash != null && action == ContainerCloneAction.ThrowException)
                throw new DuplicateContainerException(source.Name);
            CustomizationElement replaced = action == ContainerCloneAction.Replace ? clash : null;

            ArrayList takenAliases = new ArrayList();
            StringCollection sourceAliases = (source as IAliasContainer)?.Aliases;
            if (sourceAliases != null)
            {
                foreach (string alias in sourceAliases)
                {
                    CustomizationElement owner = FindWithAlias(collection, alias);
                    if (owner == null || owner == replaced)
                        continue;
                    if (owner != source && action == ContainerCloneAction.Fail)
                        return null;
                    if (owner != source && action == ContainerCloneAction.ThrowException)
                        throw new DuplicateContainerException(source.Name, alias);
                    takenAliases.Add(alias);
                }
            }

            CustomizationElement copy = collection.CloneElement(source, insertBefore, ref action);
            if (copy == null)
                return null;
            IAliasContainer aliasCopy = copy as IAliasContainer;
            foreach (string alias in takenAliases)
                aliasCopy.RenameAlias(alias, FreeAlias(collection, alias));
            AdoptMacros(copy, source.CustomizationSection, collection.OwnerElement?.CustomizationSection);
            return copy;
        }

        /// <summary>
        /// When the copy came from another file, brings the commands that its buttons and menu
        /// items run into the target file, so that they resolve there.
        /// </summary>
        public static void AdoptMacros(CustomizationElement copy, CustomizationSection from, CustomizationSection to)
        {
            if (from == null || to == null || from == to)
                return;
            Toolbar toolbar = copy as Toolbar;
            if (toolbar != null)
            {
                foreach (object item in toolbar.ToolbarItems)
                    (item as ToolbarButton)?.AdoptMacro(from, to);
            }
            PopMenu popMenu = copy as PopMenu;
            if (popMenu != null)
            {
                foreach (object item in popMenu.PopMenuItems)
                    (item as PopMenuItem)?.AdoptMacro(from, to);
            }
        }

        /// <summary>Brings the commands of a copied ribbon element, and of all it holds, into the target file.</summary>
        public static void AdoptRibbonMacros(RibbonItem item, CustomizationSection from, CustomizationSection to)
        {
            if (from == null || to == null || from == to)
                return;
            (item as RibbonCommandButton)?.AdoptMacro(from, to);
            (item as RibbonCommandHolder)?.AdoptMacro(from, to);
            (item as RibbonSplitButton)?.Command.AdoptMacro(from, to);
            (item as RibbonPanelSource)?.DialogBoxLauncher.AdoptMacro(from, to);
            RibbonItemCollection items = (item as RibbonPanelSource)?.Items ?? (item as RibbonRow)?.Items ?? (item as RibbonSplitButton)?.Items
                ?? (item as RibbonRowPanel)?.Items ?? (item as RibbonFoldPanel)?.Items;
            if (items != null)
            {
                foreach (RibbonItem child in items)
                    AdoptRibbonMacros(child, from, to);
            }
        }

        /// <summary>The id under which the target file knows the command of the source file; null with no command.</summary>
        public static string AdoptMacro(string macroId, CustomizationSection from, CustomizationSection to)
        {
            if (string.IsNullOrEmpty(macroId) || from == null || to == null || from == to)
                return macroId;
            MenuMacro macro = from.getMenuMacro(macroId);
            MenuMacro adopted = macro == null ? null : to.CloneMenuMacro(macro, false);
            return adopted != null ? adopted.ElementID : macroId;
        }

        /// <summary>The aliases as an element keeps them.</summary>
        public static AliasCollection CopyAliases(StringCollection aliases)
        {
            AliasCollection copy = new AliasCollection();
            foreach (string alias in aliases)
                copy.Add(alias);
            return copy;
        }

        /// <summary>Replaces one alias by another in the list: a null old alias adds, a null new one removes.</summary>
        public static void RenameAlias(StringCollection aliases, string oldAlias, string newAlias)
        {
            int index = -1;
            for (int i = 0; oldAlias != null && i < aliases.Count && index < 0; i++)
            {
                if (string.Equals(aliases[i], oldAlias, StringComparison.OrdinalIgnoreCase))
                    index = i;
            }
            if (index >= 0 && newAlias != null)
                aliases[index] = newAlias;
            else if (index >= 0)
                aliases.RemoveAt(index);
            else if (newAlias != null)
                aliases.Add(newAlias);
        }
    }
}
