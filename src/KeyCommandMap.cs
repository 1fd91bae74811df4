/*
 * Keeps one static table from key strings to command names, rebuilt from the active rows of a
 * shortcut list.
 */
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization {
  public class KeyCommandMap {
    internal static Hashtable Map { get; private set; } = new Hashtable();
    private static void Clear() {
      Map.Clear();
    }

    private static void addCommandKey(string key, string command) {
      // If a key appears twice, the later row wins.
      Map[key] = command;
    }

    /// <summary>
    /// Returns null when the key has no entry.
    /// </summary>
    public static string getCommand(string key) {
      if (!Map.ContainsKey(key))
        return null;
      return (string)Map[key];
    }

    internal static void reinit(ShortcutKeyList shortcutsList) {
      Clear();
      foreach (ShortcutKeyListItem item in shortcutsList) {
        if (item.IsActive) {
          addCommandKey(item.Keys, item.Name);
        }
      }
    }
  }
}
