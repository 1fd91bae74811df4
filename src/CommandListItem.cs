/*
 * Wraps a single command-list entry whose one object field holds either a MenuMacro or a control
 * name string. Type tests on that field decide which it is, and the name, uid, icon and UidPair
 * are derived from it. A control counts as a ribbon control when its section's MenuGroupName
 * equals CommandList.RibbonControl, and as a toolbar control when its name parses to a ControlType
 * in range. Filter holds the categorisation that is compared when the list is filtered.
 */
using System;
using System.Text;

// 【指令列表】的条目

namespace EvnoTec.ZaldeLix.Customization
{
	public class CommandListItem : IListItem
	{
		/// <summary>
		/// Column 2 gives Source; any other index gives CommandName.
		/// </summary>
		public string this[int index]  // 索引 
		{
			get
			{
				if (2 == index)  // 来源
				{
					return Source;
				}
				else  // 名称
				{
					return CommandName;
				}
			}
		}

		//
		// 访问实例
		//
		internal object MenuMacroOrControlName { get; private set; }

		public string CommandDisplayName  // 指令 显示名称
		{
			get; set;
		}
		public CustomizationSection CustSection { get; private set; }  // CUI部分

		public CommandListFilter Filter { get; private set; }

		// 该项是否为菜单指令
	    public bool IsMenuMacro
		{
			get {
				return MenuMacroOrControlName is MenuMacro;
			}
		}

		public string Source  // 来源
		{
			get {
				return CustSection?.MenuGroupName;
			}
		}
		/// <summary>
		/// The element ID for a macro, the raw name string for a control.
		/// </summary>
		public string Uid
		{
			get {
				if ( !IsMenuMacro ) {
					return MenuMacroOrControlName as string;
				}
				return ( MenuMacroOrControlName as MenuMacro )?.ElementID;
			}
		}
		public MenuMacro MenuMacro
		{
			get {
				if ( !IsMenuMacro ) {
	        		return null;
				}
	        	return MenuMacroOrControlName as MenuMacro;
			}
		}

		public string CommandName
		{
			get {
				// Never returns null. For a macro it gives the macro name; for a toolbar control
				// the "IDS_"-prefixed resource, falling back to the raw name when the lookup
				// throws or is empty (a control "Foo" with no resource shows "Foo"); for a ribbon
				// control its display name; otherwise the empty string.
				string name = string.Empty;

				if ( IsMenuMacro ) {
					if (MenuMacro != null) {
				        name = MenuMacro.macro?.Name;
					}
				} else if ( IsToolbarControl ) {
					if (MenuMacroOrControlName != null) {
						try {
							name = LocalResources.GetString("IDS_" + MenuMacroOrControlName.ToString());
						} catch {
						}

						if (string.IsNullOrEmpty(name)) {
							name = MenuMacroOrControlName.ToString();
						}
					}
				} else if ( IsRibbonControl ) {
					name = CommandDisplayName;
				}

				return (string.IsNullOrEmpty(name) ? string.Empty : name);
			}
			set {
        		if ( IsMenuMacro ) {
        			if (this.MenuMacro?.macro != null) {
				        this.MenuMacro.macro.Name = value;
			        }
				} else {
					// For a control this overwrites the stored name itself, which also changes Uid
					// and the control-type tests.
					this.MenuMacroOrControlName = value;
				}
			}
		}
	    public string Icon  // 菜单指令的小图像
		{
			get {
				if ( !IsMenuMacro ) {
	        		return "";
				}

		        string icon = this.MenuMacro?.macro?.SmallImage;
		        return (string.IsNullOrEmpty(icon) ? "" : icon);
			}
		}

		public UidPair UidPair
		{
			get {
				// The type is chosen in the order ribbon, toolbar, dashboard; macros stay
				// NotZControl. A new pair is built on each call.
				UidPair.ControlInterfaceType controlInterfaceType = UidPair.ControlInterfaceType.NotZControl;
		    	if ( IsRibbonControl ) {
		    		controlInterfaceType = UidPair.ControlInterfaceType.Ribbon;
		       	} else if ( IsToolbarControl ) {
		       		controlInterfaceType = UidPair.ControlInterfaceType.Toolbar;
				} else if ( IsDashboardControl ) {
					controlInterfaceType = UidPair.ControlInterfaceType.Dashboard;
				}

		        return new UidPair(CustSection, Uid, controlInterfaceType);
			}
		}

		public bool IsRibbonControl
		{
			get {
				if ( IsMenuMacro ) {
					return false;
				}
				if (string.IsNullOrEmpty(Source)) {
					return false;
				}

				return Source == CommandList.RibbonControl;
			}
		}

		public bool IsToolbarControl
		{
			get {
				if ( IsMenuMacro || IsRibbonControl ) {
					return false;
				}

				// The initial Sheet is overwritten when parsing succeeds; a name is a toolbar
				// control only when it is a defined ControlType whose value is above 0 and at most
				// Sheet.
				ControlType controlType = ControlType.Sheet;
				if ( !tryGetControlType(ref controlType) ) {
					return false;
				}

				return (0 < controlType && controlType <= ControlType.Sheet);
			}
		}

		internal bool IsDashboardControl {
			get {
				return false;
			}
		}

		//
		// 创建
		//
	    public CommandListItem(CustomizationSection custSection, MenuMacro menuMacro,  CommandListFilter filter)
	    {
			CustSection = custSection;
	        MenuMacroOrControlName = menuMacro;
			Filter = filter;

			CommandDisplayName = null;
		}

	    public CommandListItem(CustomizationSection custSection, string controlName, CommandListFilter filter, string controlDisplayName)
	    {
			CustSection = custSection;
	        MenuMacroOrControlName = controlName;
			Filter = filter;

			CommandDisplayName = controlDisplayName;
		}

	    private bool tryGetControlType(ref ControlType type)
  		{
			if ( IsMenuMacro ) {
				return false;
			}

			try {
				// IsDefined matches the exact, case-sensitive name; a null name throws
				// ArgumentNullException, which the catch below handles as a failed parse.
				if ( !Enum.IsDefined(typeof(ControlType), MenuMacroOrControlName) ) {
					return false;
				}

				type = (ControlType)Enum.Parse(typeof(ControlType), (string)MenuMacroOrControlName);
			} catch (ArgumentException) {
				return false;
			}
			return true;
		}
	}
}
