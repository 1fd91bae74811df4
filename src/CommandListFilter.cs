/*
 * Combines three criteria: a command type, a bit mask of element kinds, and a MacroType. Each item
 * gets a filter built from its group and its macro's type. The combo box builds one from its
 * selected index, and Matches compares two filters.
 */
using System;

namespace EvnoTec.ZaldeLix.Customization
{
	// 表示命令列表的过滤条件
	public class CommandListFilter
	{
		// 控制区 元素
		[Flags]
		public enum ControlElement
		{
			Macro = 1,
			RibbonControl = 2,
			ToolBarControl = 4
		}

		public enum CommandType
		{
			Any = 0,  // 任意元素
			User, // 用户（自定义菜单）
			Type0,
			Type1,
			Type2,
			Type3,
			Type4,
			Type5,
			Type6,
			Type7,
			Type8,
			Type9,
			Type10,
			Type11,
			Type12,
			Type13,
			Type14,
			Type15,
			Type16,
			Type17,
			Type18,
			Type19,
		};

		/// <summary>
		/// Bit mask of ControlElement values.
		/// </summary>
		internal int ControlElementFlags {
			get;
			private set;
		}

		// 指令类型
		private CommandListFilter.CommandType mCommandType;

		internal MacroType MacroType {
			get;
			private set;
		}

		public bool IncludeControls
		{
			get {
				// For example, flags 1 (macros only) give false and flags 7 give true.
				return ( 0 != (ControlElementFlags & ( (int)CommandListFilter.ControlElement.RibbonControl | (int)CommandListFilter.ControlElement.ToolBarControl ) ) );
			}
		}

		//
		// 构造函数的重载
		//
		public CommandListFilter(CommandListFilter.ControlElement controlElement)
		{
		    initAllMacrosAndControls();
			ControlElementFlags = (int)controlElement;
		}

		public CommandListFilter(CommandListFilter.CommandType command, MacroType macroType)
		{
			// The per-item form used for macros; only the Macro bit is set.
			mCommandType = command;
			ControlElementFlags = (int)CommandListFilter.ControlElement.Macro;
			MacroType = macroType;
		}

		// 从组合框构造 // Constructor from combo box
		public CommandListFilter(int comboBoxSelectedIndex, int firstVerticalIndex, int nCommandTypes)
		{
			initAllMacros();

			// Indexes in [first, first + n) map to the vertical types through
			// verticalCommandGroup; later indexes shift down by n so the fixed entries keep their
			// case numbers. With first 14 and n 3, index 15 gives Type1, and index 18 becomes 15,
			// which no case handles, so it stays "all macros".
			if (firstVerticalIndex <= comboBoxSelectedIndex && comboBoxSelectedIndex < firstVerticalIndex + nCommandTypes) {  // 所选项目的指令类型在 Type0-19 列表中
				mCommandType = verticalCommandGroup(comboBoxSelectedIndex - firstVerticalIndex);
				return;
			}
			if (firstVerticalIndex + nCommandTypes <= comboBoxSelectedIndex) {
				comboBoxSelectedIndex -= nCommandTypes;  // 其它用户菜单根据数量位移
			}

			switch (comboBoxSelectedIndex) {
			default:
				break;
			case 1:  // 全部元素
				initAllMacrosAndControls();
				break;
			case 2:  // 用户创建
				mCommandType = CommandListFilter.CommandType.User;
				break;
			case 3:
				ControlElementFlags = (int)CommandListFilter.ControlElement.ToolBarControl;
				break;
			case 4:
				ControlElementFlags = (int)CommandListFilter.ControlElement.RibbonControl;
				break;
			case 5:
				MacroType = MacroType.Sheet;
				break;
			case 6:
				MacroType = MacroType.AliasFile;
				break;
			case 7:
				MacroType = MacroType.Shortcut;
				break;
			case 8:
				MacroType = MacroType.ButtonImage;
				break;
			case 9:
				MacroType = MacroType.Gauge;
				break;
			case 10:
				MacroType = MacroType.RibbonTab;
				break;
			case 11:
				MacroType = MacroType.RibbonPanel;
				break;
			case 12:
				MacroType = MacroType.Toolbar;
				break;
			case 13:
				MacroType = MacroType.ClickOnce;
				break;
			case 16:
				MacroType = MacroType.Legacy;
				break;
			}
		}

		private void initAllMacros()
		{
			mCommandType = CommandType.Any;
			ControlElementFlags = (int)CommandListFilter.ControlElement.Macro;
			MacroType = MacroType.None;
		}

		private void initAllMacrosAndControls()
		{
			mCommandType = CommandType.Any;
			ControlElementFlags = (int)CommandListFilter.ControlElement.Macro | (int)CommandListFilter.ControlElement.RibbonControl | (int)CommandListFilter.ControlElement.ToolBarControl;
			MacroType = MacroType.None;
		}

		public static CommandListFilter.CommandType verticalCommandGroup(int i)
		{  // 忽略Any和User的指令类型（0,1）
			// Skips Any and User, so 0 gives Type0. Enum.Parse accepts any numeric string, so an
			// index past Type19 yields an undefined value without an error.
			i += 2;
			return (CommandListFilter.CommandType)Enum.Parse(typeof(CommandListFilter.CommandType), i.ToString());
		}

		public bool Matches(CommandListFilter commandListFilter)
		{
			// This filter's command type must equal the other's or be Any; the flags must share a
			// bit; and the MacroTypes must be equal, or this one must be None and the other
			// neither Legacy nor BrowserLabel. For example, (Any, Macro, None) against (User,
			// Macro, Legacy) gives false.
			if (mCommandType != commandListFilter.mCommandType && CommandListFilter.CommandType.Any != mCommandType) return false;
			if ( 0 == ( ControlElementFlags & commandListFilter.ControlElementFlags ) ) return false;
			if (MacroType != commandListFilter.MacroType)
			{
				if (MacroType != MacroType.None)
				{
					return false;
				}
				else
				{
					return MacroType.Legacy != commandListFilter.MacroType && MacroType.BrowserLabel != commandListFilter.MacroType;
				}
			}
			else
			{
				return true;
			}
		}
	}
}
