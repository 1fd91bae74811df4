/*
 * Keeps the ordered workspace rows for the settings list on top of CollectionBase's untyped List.
 * Each method that changes the list returns the index the caller should select next, or -1 when
 * nothing applies. Add and Insert set the item's WSList back-reference, and WSListItem.IsFirstItem
 * and IsLastItem depend on it to answer.
 */
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    class WSList : CollectionBase
    {
        public WSListItem this[int index]
        {
            get => (WSListItem)List[index];
            set => List[index] = value;
        }
        /// <summary>
        /// Contains判断item是否已存在，两种方式
        /// </summary>
        public bool Contains(WSListItem listItem)
        {
            return List.Contains(listItem);
        }
        /// <summary>
        /// Matches on DisplayName using a current-culture, case-insensitive comparison, so
        /// "Drafting" and "DRAFTING" count as the same name; a null or empty name never matches.
        /// </summary>
        public bool Contains(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            foreach (WSListItem item in List)
            {
                if (string.Compare(item?.DisplayName, name, System.StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public int IndexOf(WSListItem listItem)
        {
            return List.IndexOf(listItem);
        }

        public void Add(WSListItem listItem)
        {
            // CollectionBase.List.Add returns the new item's position, and the back-reference is
            // set only when that position is valid.
            if (-1 != List.Add(listItem))
            {
                listItem.WSList = this;
            }
        }

        /// <summary>
        /// Returns the index to select after removal: the slot the removed item held, or the new
        /// last slot when it was at the end. With five items, removing index 1 returns 1, removing
        /// index 4 leaves four items and returns 3, and removing the only item returns -1.
        /// </summary>
        public int Remove(WSListItem listItem)
        {
            int index = List.IndexOf(listItem);
            if (-1 != index)
            {
                List.Remove(listItem);
                if (0 == List.Count)
                {
                    return -1;
                }
                else
                {
                    if (List.Count > index)
                    {
                        return index;
                    }
                    else
                    {
                        return List.Count - 1;
                    }
                }
            }
            return -1;
        }

        public int Insert(int index, WSListItem listItem)
        {
            List.Insert(index, listItem);
            listItem.WSList = this;
            return index;
        }

        /// <summary>
        /// Moves the item one slot up by removing and reinserting it, so an item at index 2 ends at
        /// 1 and 1 is returned. The first item, a null or an item not in the list gives -1.
        /// </summary>
        public int MoveUp(WSListItem listItem)
        {
            if (null == listItem || listItem.IsFirstItem)
            {
                return -1;
            }
            if (List.Contains(listItem))
            {
                int curIndex = List.IndexOf(listItem);
                List.Remove(listItem);
                List.Insert(curIndex - 1, listItem);
                return curIndex - 1;
            }
            return -1;
        }

        /// <summary>
        /// Works like MoveUp in the other direction: an item at index 2 ends at 3, and the last
        /// item gives -1.
        /// </summary>
        public int MoveDown(WSListItem listItem)
        {
            if (null == listItem || listItem.IsLastItem)
            {
                return -1;
            }
            if (List.Contains(listItem))
            {
                int curIndex = List.IndexOf(listItem);
                List.Remove(listItem);
                List.Insert(curIndex + 1, listItem);
                return curIndex + 1;
            }
            return -1;
        }
    }
}
