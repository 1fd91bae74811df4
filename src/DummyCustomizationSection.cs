/*
 * Describes a menu group by its name only. It always reports itself read-only, and every macro,
 * pop menu or toolbar lookup returns null whatever uid is given, so callers get no content from
 * it.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A Dummy CUIx Section
    /// </summary>
    public class DummyCustomizationSection : CustomizationSection
    {
        /// <summary>
        /// Whether the menu group is read-only
        /// </summary>
        public bool ReadOnly
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// The name of this menu group
        /// </summary>
        private string mMenuGroupName;
        /// <summary>
        /// Returns exactly the name passed to the constructor, which may be null.
        /// </summary>
        public override string MenuGroupName
        {
            get {
                return mMenuGroupName;
            }
        }

        /// <summary>
        /// The constructor of Dummy menu group
        /// </summary>
        /// <param name="menuGroupName">The name of the menu group</param>
        public DummyCustomizationSection(string menuGroupName)
        {
            mMenuGroupName = menuGroupName;
        }

        /// <summary>
        /// Returns null for any uid, including null; getPopMenu and getToolbar behave the same way.
        /// </summary>
        public override MenuMacro getMenuMacro(string uid)
        {
            return null;
        }

        public override PopMenu getPopMenu(string uid)
        {
            return null;
        }

        public override Toolbar getToolbar(string uid)
        {
            return null;
        }
    }
}
