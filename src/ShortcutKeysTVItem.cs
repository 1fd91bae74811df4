using System.Collections;
using Autodesk.AutoCAD.CUIFramework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZwControls;
using ZwDataTypes;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A class that represent a shortcut keys TreeViewItem
    /// </summary>
    internal class ShortcutKeysTVItem : KeyboardCommonTVItem
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accls">an accelerator collection</param>
        public ShortcutKeysTVItem(AcceleratorCollection accls, CustomizationSection custSection) :
           base(custSection, accls, TreeViewItemType.ShortcutKeys, TreeViewItemIconType.ShortcutKeys, "ID_INFO3730", true)
        {
        }

        /// <summary>
        /// Initialized the children item for this container
        /// </summary>
        internal override void initChildItems()
        {
           // With no collection there are no children to build, so the node stays empty.
           AcceleratorCollection tAccCol = Tag as AcceleratorCollection;
           if (tAccCol == null)
           {
              return;
           }
           else
           {
              foreach (MenuAccelerator tAcc in tAccCol)
              {
                  ShortcutKeyTVItem tNewItem = new ShortcutKeyTVItem(tAcc, CUIFile);
                  Items.Add(tNewItem);
              }
           }
        }

        /// <summary>
        /// Handle commandList drop
        /// </summary>
        /// <param name="commandListItem">commandListItem item being dragged</param>
        /// <param name="mouseOverTVItem">the mouseOver item when drag released</param>
        /// <param name="overMode">if mouseOver the item or it's children</param>
        /// <param name="macroCloneAction">macro clone action for future paste</param>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Toolbar controls cannot be bound to a key, so they are refused.
            if (commandListItem.Source == CommandList.ToolBarControl)
            {
                return null;
            }
            MenuMacro cloneMacro = CUITVItem.cloneMenuMacro(CUIFile, commandListItem.MenuMacro);
            if (cloneMacro == null)
            {
                return null ;
            }

            // A drop on the middle of an item inserts before it. A drop on any other part inserts
            // after it.
            bool insertAfter = (overMode != MultiSelectTreeView.TVItemOverMode.Middle) ;
            // A drop on the container itself appends the new key at the end.
            int insertIndex = Items.Count;
            if (!(mouseOverTVItem is ShortcutKeysTVItem))
            {
                CUITVItem insItem = CUITVItem.getInsertionItem(mouseOverTVItem, insertAfter) ;
                insertIndex = CUITVItem.getInsertionIndex(Items, insItem);
            }
            // The accelerator is created at the same index that its tree item gets, so the data
            // order and the tree order match.
            MenuAccelerator newAcc = new MenuAccelerator(cloneMacro, CUIFile.MenuGroup, insertIndex);
            CUITVItem newItem = new ShortcutKeyTVItem(newAcc, CUIFile);

            Items.Insert(insertIndex, newItem);

            // The flag tells the shortcut key list to refresh from the changed data.
            ShortcutKeyListInterface.NeedUpdate = true ;

            return newItem;
        }

        /// <summary>
        /// Handle the clone-on-drop operation for children object
        /// </summary>
        /// <param name="sourceItem">object of the source item</param>
        /// <param name="mouseOverTVItem"></param>
        /// <param name="overMode"></param>
        /// <param name="mAction"></param>
        /// <param name="cAction"></param>
        /// <returns></returns>
        internal override object OnCloneItem(
            CUITVItem sourceItem,
            CUITVItem mouseOverTVItem,
            MultiSelectTreeView.TVItemOverMode overMode,
            ref MacroCloneAction mAction,
            ref ContainerCloneAction cAction
        )
        {
            // The refresh flag is set before cloning, so the list refreshes even when the clone
            // returns null.
            ShortcutKeyListInterface.NeedUpdate = true ;

            // Only a shortcut item can serve as an anchor. A drop anywhere else gives null, and
            // the clone goes to the default position.
            object insPoint = (mouseOverTVItem is ShortcutKeyTVItem) ? 
                CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Middle) :
                null;

            return cloneShortcutKey(CUIFile, sourceItem, insPoint, ref mAction, ref cAction);         
        }

        /// <summary>
        /// Clone an accelerator
        /// </summary>
        /// <param name="custSection"></param>
        /// <param name="sourceItem"></param>
        /// <param name="insPoint"></param>
        /// <param name="mAction"></param>
        /// <param name="cAction"></param>
        /// <returns></returns>
        internal static object cloneShortcutKey(
            CustomizationSection custSection,
            CUITVItem sourceItem,
            object insPoint,
            ref MacroCloneAction mAction,
            ref ContainerCloneAction cAction 
        )
        {
            MenuAccelerator srcElem = sourceItem.Tag as MenuAccelerator;
            MenuAccelerator insElem = insPoint as MenuAccelerator;

            CustomizationElement newElement = null;

            // A source that is not an accelerator clones nothing, and null is returned.
            if (srcElem != null)
            {
                newElement = custSection.MenuGroup.Accelerators.Clone(srcElem, insElem);
            }

            return newElement;
        }

        /// <summary>
        /// Handle re-ordering for mouse move
        /// </summary>
        /// <param name="draggedElements">inner element being dragged</param>
        /// <param name="mouseOverTVItem">the mouse over item</param>
        /// <param name="insertAfter">true if insert after mouse item</param>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            AcceleratorCollection tAccls = Tag as AcceleratorCollection;
            return reOrderingItems(tAccls, draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// Add define for this container
        /// </summary>
        /// <param name="cm">cm context menu</param>
        protected override void addContextMenuItems(ContextMenu cm)
        {
           addContextMenuItem(cm, "ID_CUI3173", new RoutedEventHandler(commandPaste), this.IsPasteAllowed() && this.IsEditEnable);
        }
        #endregion

        /// <summary>
        /// The list of possible drop handlers
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } =
        {
         new DropPermissionInfo(typeof(ShortcutKeyTVItem),        AllowedDropLocation.Child)
      };
    }
}
