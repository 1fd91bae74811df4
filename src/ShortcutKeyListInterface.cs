/*
 * Builds the keyboard shortcut list from the main customization file and its ordered partial
 * files, then hands it to the list control and to KeyCommandMap. A rebuild only runs when the
 * control is empty, when the shortcut type differs from the last build, or when NeedUpdate has
 * been set; it clears the flag when done. Only accelerators are read, and each one becomes a row
 * whose status starts out Inactive.
 */
using System;

namespace EvnoTec.ZaldeLix.Customization {
  internal class ShortcutKeyListInterface {
    private static bool mNeedUpdate = false;
    /// <summary>
    /// Write-only; setting it true makes the next call rebuild even if nothing else changed.
    /// </summary>
    internal static bool NeedUpdate { set { mNeedUpdate = value; } }
    private static ShortcutKeyListControl.Type mLastShortcutType;

    public static void initKeyboardShorcuts(ShortcutKeyListControl shortcutKeyListControl, CUITVItem cUITreeViewItem) {
      var type = ShortcutKeyListControl.Type.Accelerator;
      if (shortcutKeyListControl.IsEmpty || type != mLastShortcutType || mNeedUpdate) {
        var shortcutKeyList = new ShortcutKeyList();
        // The main file is read before the partial files; this order decides the "Unnamed" numbers
        // and which row wins in KeyCommandMap when keys repeat.
        initFromCUIX(shortcutKeyList, type, Document.MainCuiFile);
        foreach (CustomizationSection custSection in Document.getOrderedPartialCUIs(Document.MainCuiDoc))
          initFromCUIX(shortcutKeyList, type, custSection);
        shortcutKeyListControl.SetItems(shortcutKeyList, type);
        KeyCommandMap.reinit(shortcutKeyList);
        mLastShortcutType = type;
        mNeedUpdate = false;
      }
    }

    private static void initFromCUIX(ShortcutKeyList shortcutKeyList, ShortcutKeyListControl.Type type, CustomizationSection custSection) {
      if (null != custSection) {
        MenuGroup menuGroup =  custSection.MenuGroup;
        // Both All and Accelerator read the accelerators.
        if ((int)ShortcutKeyListControl.Type.All == (int)type || ShortcutKeyListControl.Type.Accelerator == type)
          initShortcuts(shortcutKeyList, custSection, menuGroup);
      }
    }

    private static void initShortcuts(ShortcutKeyList shortcutKeyList, CustomizationSection custSection, MenuGroup menuGroup) {
      if (null == menuGroup.Accelerators)
        return;
      // Every row starts Inactive; this is only a template, which addAccelerator copies.
      var filter = new ShortcutKeyListFilter(ShortcutKeyListControl.Type.Accelerator, ShortcutKeyListControl.Status.Inactive);
      foreach (MenuAccelerator menuAccelerator in menuGroup.Accelerators)
        addAccelerator(shortcutKeyList, custSection, menuAccelerator, filter);
    }

    private static void addAccelerator(ShortcutKeyList shortcutKeyList, CustomizationSection custSection, MenuAccelerator menuAccelerator, ShortcutKeyListFilter filter) {
      if (null == menuAccelerator)
        return;
      string shortcutKey = menuAccelerator.ShortcutKey();
      MenuMacro menuMacro = custSection.getMenuMacro(menuAccelerator.MacroID);
      var name = null == menuMacro || null == menuMacro.macro ? null : menuMacro.macro.Name;
      if (null == name || 0 == name.Length) {
        // The number comes from the rows already added across all files; with three rows present,
        // the name is "Unnamed Accelerator 4".
        name = string.Format("Unnamed Accelerator {0}", shortcutKeyList.Count + 1);
      }
      // Each row gets its own copy, because setStatus changes a filter in place and a shared
      // filter would change every row at once.
      var keyboardFilter = new ShortcutKeyListFilter(filter);
      shortcutKeyList.Add(new ShortcutKeyListItem(custSection, menuAccelerator, menuAccelerator.ElementID, name, shortcutKey, keyboardFilter));
    }
  }
}
