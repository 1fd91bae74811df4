/*
 * Shows temporary overrides as a list under a keyboard-style root node, with one leaf per
 * override. The root builds its children in two passes, so a left and a right shift variant
 * sharing a name appear once. Command-list drags are refused at both levels. Cloning an override,
 * whether it is dropped on the root or on a sibling, goes through the shared static cloneOverride.
 * That method settles name clashes by the ContainerCloneAction it is given: throw, copy under a
 * new name, or overwrite the existing override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TemporaryOverrideTVItem : ToolbarItemTVItem
    {
        #region Properties
        internal TemporaryOverride TemporaryOverride
        {
            get { return Tag as TemporaryOverride; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The header starts as the override's raw Name; UpdateLabel later replaces its line breaks
        /// with spaces.
        /// </summary>
        public TemporaryOverrideTVItem(TemporaryOverride temporaryOverride, CustomizationSection custSection)
            : base(custSection, temporaryOverride, TreeViewItemType.TemporaryOverride, TreeViewItemIconType.TemporaryOverride, temporaryOverride.Name)
        {
        }

        /// <summary>
        /// The item's header has changed and we must update the text, based on temporary override Tag
        /// </summary>
        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(TemporaryOverride?.Name);
        }


        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            // A non-empty command list cannot be dropped on an override; an empty or null list
            // leaves effect unchanged.
            if (commandList != null && commandList.Count > 0)
                effect = DragDropEffects.None;
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }



        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // A drop above or below an override inserts the copy next to it; the second argument
            // is true in those cases and false for a drop on its middle.
            Object insPoint = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle);
            return TemporaryOverridesTVItem.cloneOverride(CUIFile, sourceItem, insPoint, ref mAction, ref cAction);
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
        }

        protected override void setNewName(String name)
        {
            // The rename is written straight to the override's Name; if Tag is not a
            // TemporaryOverride, the rename is ignored.
            if (this.TemporaryOverride != null)
                this.TemporaryOverride.Name = name;
        }

        protected override bool OnRemoveElement()
        {
            // Removal needs the parent node's Tag to be a TemporaryOverrideCollection that holds
            // this override; otherwise it returns false and changes nothing.
            TemporaryOverrideCollection pool = Parent.Tag as TemporaryOverrideCollection;
            if (pool != null && pool.Contains(TemporaryOverride))
            {
                pool.Remove(TemporaryOverride);
                return true;
            }
            return false;
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Overrides may only be dropped beside each other.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(TemporaryOverrideTVItem), AllowedDropLocation.Brother),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}

namespace EvnoTec.ZaldeLix.Customization
{
    internal class TemporaryOverridesTVItem : KeyboardCommonTVItem
    {
        #region Properties
        internal TemporaryOverrideCollection TemporaryOverrides
        {
            get { return Tag as TemporaryOverrideCollection; }
        }
        #endregion

        #region Methods

        public TemporaryOverridesTVItem(TemporaryOverrideCollection temporaryOverrides, CustomizationSection custSection)
            : base(custSection, temporaryOverrides, TreeViewItemType.TemporaryOverrides, TreeViewItemIconType.TemporaryOverrides, "TV_TemporaryOverrideKeys", true)
        {
        }

        internal override void initChildItems()
        {
            // A root whose Tag is not a TemporaryOverrideCollection gets no children.
            if (TemporaryOverrides == null)
                return;

            // Maps each shift-key override name to 1 for left, 2 for any other shift key, or 3
            // once the name has been seen a second time.
            Hashtable visitedCharacters = new Hashtable();
            foreach (TemporaryOverride temporaryOverride in TemporaryOverrides)
            {
                // Comparing with true skips null entries, whose ?. call gives null.
                if (true == temporaryOverride?.IsShiftKey())
                {
                    string name = temporaryOverride.Name;

                    if (visitedCharacters.ContainsKey(name))
                    {
                        visitedCharacters[name] = 3;    // 3: valid Left AND Right, or Unknown!
                    }
                    else
                    {
                        visitedCharacters[name] = shiftCode(temporaryOverride);
                    }
                }
            }

            // The second pass keeps collection order: non-shift overrides are always shown, and
            // shift overrides are shown once per name.
            foreach (TemporaryOverride temporaryOverride in TemporaryOverrides)
            {
                // false == null is false, so null entries are skipped here as well.
                if (false == temporaryOverride?.IsShiftKey())
                {
                    TemporaryOverrideTVItem toItem = new TemporaryOverrideTVItem(temporaryOverride, CUIFile);
                    Items.Add(toItem);
                }
                else if (true == temporaryOverride?.IsShiftKey())
                {
                    string name = temporaryOverride.Name;
                    // A name seen twice hides its right-shift entry. Example: two overrides named
                    // Ortho, one left and one right, store 3, and only the left one gets a node; a
                    // single right-only Ortho stores 2 and is shown.
                    if (3 == (int)visitedCharacters[name] && true == temporaryOverride.IsRightShiftKey())
                        continue;
                    TemporaryOverrideTVItem toItem = new TemporaryOverrideTVItem(temporaryOverride, CUIFile);
                    Items.Add(toItem);
                }
            }
        }

        int shiftCode(TemporaryOverride temporaryOverride)
        {
            // Gives 1 for a left-shift override and 2 for any other; the value 3 is set only by
            // the duplicate check in initChildItems.
            return temporaryOverride.IsLeftShiftKey() ? 1 : 2;
        }

        internal override void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            // The root refuses every command-list drag, whether empty or not.
            effect = DragDropEffects.None;
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return null;
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // An insertion point is used only when the pointer is over an override node; over the
            // root itself, insPoint stays null.
            Object insPoint = null;
            if (mouseOverTVItem is TemporaryOverrideTVItem)
                insPoint = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle);

            return cloneOverride(CUIFile, sourceItem, insPoint, ref mAction, ref cAction);
        }

        /// <summary>
        /// Shared by the root and the override nodes. It returns the renamed copy, the overwritten
        /// override or the plain clone, depending on whether the name is free and on cAction.
        /// </summary>
        internal static object cloneOverride(CustomizationSection custSection, CUITVItem sourceItem, Object insPoint, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            CustomizationElement clonedElement = null;
            TemporaryOverride origOver = sourceItem.Tag as TemporaryOverride;   // the one being cloned and copied
            TemporaryOverride insOver = insPoint as TemporaryOverride;          // the one to take it's place and go after
            TemporaryOverride originalElement = null; // the original(against the copy) within the destination collection...
            // All name checks and inserts act on the menu group's collection, whichever node the
            // drop landed on.
            TemporaryOverrideCollection surface = custSection.MenuGroup.TemporaryOverrides;

            // A taken name is settled by cAction; a free name goes straight to the plain clone at
            // the end.
            if (!surface.IsNameFree(origOver.Name))
            {
                // Fail aborts the drop with a DuplicateContainerException that carries the
                // clashing name.
                if (cAction == ContainerCloneAction.Fail)
                    throw new DuplicateContainerException(origOver.Name);
                else if (cAction == ContainerCloneAction.Copy)
                {
                    // Get a free name for the temporary override.
                    int cpIndex = 0;    // copy#

                    // Try appending the name of the original temporary override...
                    String newmName = LocalResources.GetString("ID_MENU0048") + " " + sourceItem.Header.ToString();

                    // If the "copy of" label is not free, then increment the copy# until we find a free one.
                    while (!surface.IsNameFree(newmName) || surface.FindTemporaryOverrideWithName(newmName) != null)
                    {
                        cpIndex++;
                        // The counter follows the header with no space: the tries are the copy
                        // label, a space and the header, then the same text with 1, then with 2,
                        // and so on.
                        newmName = LocalResources.GetString("ID_MENU0048") + " " + sourceItem.Header.ToString() + cpIndex;
                    }

                    // Now that we have acquired a free name, create a new temporary override with the appropriate name and
                    // save the reference for subsequent use in the return.
                    originalElement = new TemporaryOverride(custSection.MenuGroup, origOver, custSection.MenuGroup.TemporaryOverrides.IndexOf(insOver));
                    // The copy is built from origOver at insOver's index in the collection and
                    // then given the free name.
                    originalElement.Name = newmName;

                    // Returning here skips the plain clone at the end.
                    return originalElement;
                }
                else if (cAction == ContainerCloneAction.Add)
                {
                    // The existing temporary override retains its name, and is replaced by the new data.
                    if (originalElement == null)
                        originalElement = surface.FindTemporaryOverrideWithName(sourceItem.Header.ToString());

                    // Add overwrites the data of the override that already has the header's name
                    // and keeps that element; if none is found, nothing changes and null is
                    // returned.
                    if (originalElement != null)
                        originalElement.Replace(origOver);

                    return originalElement;
                }
            }

            // The proposed temporary override name has not been duplicated, so simply clone it in the location provided...
            if (origOver != null)
                clonedElement = custSection.MenuGroup.TemporaryOverrides.Clone(origOver, insOver);

            // A taken name reaches this point only when cAction is none of Fail, Copy or Add.
            return clonedElement;
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, Boolean insertAfter)
        {
            TemporaryOverrideCollection pool = Tag as TemporaryOverrideCollection;
            // Reorders the collection in place and returns the result directly; no rebuild is
            // needed because override headers carry no position number.
            return reOrderingItems(pool, draggedElements, mouseOverTVItem, insertAfter);
        }
        #endregion

        #region Drag/Drop Permission Info
        /// <summary>
        /// Only overrides may be dropped here, and only as children.
        /// </summary>
        private static DropPermissionInfo[] dropPermissionInfo = new DropPermissionInfo[] 
        { 
            new DropPermissionInfo(typeof(TemporaryOverrideTVItem), AllowedDropLocation.Child),
        };

        public static DropPermissionInfo[] DropPermissionInfos { get { return dropPermissionInfo; } }
        #endregion
    }
}
