// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The ribbon items held by one element (a row, panel, tab, split button or quick access
    /// toolbar). An item put in the collection gets its owner as parent.
    /// </summary>
    [Serializable]
    public class RibbonItemsCollectionBase<T> : CustomizationCollection where T : RibbonItem
    {
        public RibbonItemsCollectionBase()
        {
        }

        public RibbonItemsCollectionBase(CustomizationElement owner) : base(owner)
        {
        }

        public new T this[int index]
        {
            get { return (T)List[index]; }
        }

        public void Add(T item)
        {
            base.Add(item);
        }

        public void Insert(int index, T item)
        {
            base.Insert(index, item);
        }

        /// <summary>
        /// Inserts a copy of the source (made by CopyFrom, so macros of another file are taken
        /// into this one) before the given item, or at the end, and returns it.
        /// </summary>
        public object Clone(T source, T insertBefore)
        {
            if (source == null)
                return null;
            T copy = CopyOf(source);
            InsertBefore(copy, insertBefore);
            return copy;
        }

        /// <summary>Replaces the content with copies of the source's items.</summary>
        internal void CopyItemsFrom(RibbonItemsCollectionBase<T> source)
        {
            if (source == null || source == this)
                return;
            BeginUpdate();
            try
            {
                Clear();
                foreach (T item in source)
                    base.Add(CopyOf(item));
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>A new item of the source's type, owned by this collection's owner, with the source's state.</summary>
        private T CopyOf(T source)
        {
            T copy = (T)Activator.CreateInstance(source.GetType(), true);
            copy.Parent = OwnerElement;
            copy.CopyFrom(source);
            return copy;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ElementBase element = value as ElementBase;
            if (element != null && OwnerElement != null)
                element.Parent = OwnerElement;
            base.OnInsertComplete(index, value);
        }
    }
}
