// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A list of elements owned by one element. A change of its content flags the owner modified
    /// and raises the owner's Modified event, unless an update is in progress.
    /// </summary>
    [Serializable]
    public class CustomizationCollection : CollectionBase
    {
        private CustomizationElement mOwnerElement;
        private int mUpdating;

        public CustomizationCollection()
        {
        }

        public CustomizationCollection(CustomizationElement owner)
        {
            mOwnerElement = owner;
        }

        /// <summary>The element that holds this collection.</summary>
        public CustomizationElement OwnerElement
        {
            get { return mOwnerElement; }
            set { mOwnerElement = value; }
        }

        public object this[int index]
        {
            get { return List[index]; }
        }

        public int Add(object item)
        {
            return List.Add(item);
        }

        public void Insert(int index, object item)
        {
            if (index < 0 || index > Count)
                index = Count;
            List.Insert(index, item);
        }

        public void Remove(object item)
        {
            if (List.Contains(item))
                List.Remove(item);
        }

        public bool Contains(object item)
        {
            return IndexOf(item) >= 0;
        }

        /// <summary>Finds an element, or an element by its id when a string is given.</summary>
        public int IndexOf(object item)
        {
            string id = item as string;
            if (id == null)
                return List.IndexOf(item);
            for (int i = 0; i < Count; i++)
            {
                if ((List[i] as CustomizationElement)?.ElementID == id)
                    return i;
            }
            return -1;
        }

        public void BeginUpdate()
        {
            mUpdating++;
        }

        public void EndUpdate()
        {
            if (mUpdating > 0 && --mUpdating == 0)
                NotifyOwner();
        }

        /// <summary>
        /// Moves the items so that they stand, in the given order, before the insertion element;
        /// with no insertion element they go to the end.
        /// </summary>
        public void MoveItems(object insertBefore, ArrayList items)
        {
            BeginUpdate();
            try
            {
                foreach (object item in items)
                    Remove(item);
                int index = insertBefore == null ? -1 : List.IndexOf(insertBefore);
                if (index < 0)
                    index = Count;
                foreach (object item in items)
                    List.Insert(index++, item);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Whether no element of this collection carries the name, ignoring case.</summary>
        public bool IsNameFree(string name)
        {
            foreach (object item in List)
            {
                if (string.Equals((item as CustomizationElement)?.Name, name, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>The first element with the name, ignoring case.</summary>
        public CustomizationElement FindByName(string name)
        {
            foreach (object item in List)
            {
                CustomizationElement element = item as CustomizationElement;
                if (element != null && string.Equals(element.Name, name, StringComparison.OrdinalIgnoreCase))
                    return element;
            }
            return null;
        }

        /// <summary>Makes "name(2)", "name(3)"... until the name is free.</summary>
        public string MakeNameFree(string name)
        {
            if (IsNameFree(name))
                return name;
            int n = 2;
            while (!IsNameFree(name + "(" + n + ")"))
                n++;
            return name + "(" + n + ")";
        }

        /// <summary>
        /// Inserts a copy of the source before the given element (or at the end: the editor passes
        /// the element the new one goes before) and resolves a name clash as the action says:
        /// Rename takes a free name, Replace removes the element with the name, Fail gives null and
        /// ThrowException throws DuplicateContainerException.
        /// </summary>
        public CustomizationElement CloneElement(CustomizationElement source, object insertBefore, ref ContainerCloneAction action)
        {
            CustomizationElement clash = source.Name == null ? null : FindByName(source.Name);
            bool rename = clash != null;
            if (clash != null && clash != source)
            {
                switch (action)
                {
                    case ContainerCloneAction.Fail:
                        return null;
                    case ContainerCloneAction.ThrowException:
                        throw new DuplicateContainerException(source.Name);
                    case ContainerCloneAction.Replace:
                        if (insertBefore == clash)
                            insertBefore = IndexOf(clash) + 1 < Count ? List[IndexOf(clash) + 1] : null;
                        Remove(clash);
                        rename = false;
                        break;
                }
            }
            CustomizationElement copy = ElementCopier.Copy(source, OwnerElement);
            if (rename)
                copy.Name = MakeNameFree(source.Name);
            InsertBefore(copy, insertBefore);
            return copy;
        }

        /// <summary>Inserts a deep copy of the element before the given one, or at the end, and returns it.</summary>
        protected T CopyBefore<T>(T source, object insertBefore) where T : CustomizationElement
        {
            T copy = ElementCopier.Copy(source, OwnerElement);
            InsertBefore(copy, insertBefore);
            return copy;
        }

        /// <summary>Inserts the item right before the given one, or at the end.</summary>
        public void InsertBefore(object item, object insertBefore)
        {
            int index = insertBefore == null ? -1 : List.IndexOf(insertBefore);
            if (index < 0)
                List.Add(item);
            else
                List.Insert(index, item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ElementBase element = value as ElementBase;
            if (element != null && mOwnerElement != null && element.Parent == null)
                element.Parent = mOwnerElement;
            NotifyOwner();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            NotifyOwner();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            NotifyOwner();
        }

        protected override void OnClearComplete()
        {
            NotifyOwner();
        }

        private void NotifyOwner()
        {
            if (mUpdating > 0 || mOwnerElement == null || CustomizationSection.IsParsing)
                return;
            mOwnerElement.SetIsModified();
            mOwnerElement.FireModifiedEvent();
        }
    }
}
