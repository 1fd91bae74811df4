/*
 * Fills a CommandListControl from customization sections by walking their macro groups, wrapping
 * each MenuMacro as a CommandListItem with a filter, and passing the finished list to SetItems. It
 * then clears IsControlsAddedToCommandList so control elements are loaded again when first needed.
 * It subscribes the control's updateItem to each group owner's name changes so renames keep the
 * list current. AddNew and AddNewMenuMacro append a single User-type item to the existing list and
 * rebuild the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using EvnoTec.ZaldeLix.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
	// 专门用于做访问指示的类
	public class CommandListInterface
	{
		//
		// 访问指令控制器 // .Items
		//
		public static void initFromCustSection(CommandListControl commandListControl, CustomizationSection custSection)
		{
			// Loads a single section; unlike initFromMainAndPartialCUIXs it does not set
			// menuGroup.
			if (custSection == null || commandListControl == null) return;

			MacroGroupCollection groups = custSection.MenuGroup?.MacroGroups;
			if (groups == null) return;

			CommandList commandList = new CommandList();
			initFromMacroGroups(groups, commandListControl, custSection, commandList);
			commandListControl.SetItems(commandList);
			// The new list holds only macros, so the flag is cleared to let the next category that
			// includes controls append them.
			commandListControl.IsControlsAddedToCommandList = false;
		}

		//
		// 访问主CUIX文件和局部CUIX文件
		//
		public static void initFromMainAndPartialCUIXs(CommandListControl commandListControl)
		{
			if ( commandListControl == null ) {
				return;
			}

			CustomizationSection mainCui = Document.MainCuiFile;
			if ( mainCui != null )
			{
				CommandList commandList = new CommandList();
				MacroGroupCollection mainGroups = mainCui.MenuGroup?.MacroGroups;
				if ( mainGroups != null ) {
					initFromMacroGroups(mainGroups, commandListControl, mainCui, commandList);
				}

				// Partial sections are added after the main one, all into the same list.
				System.Collections.ICollection partialCuis = mainCui.getPartialCUIs() as System.Collections.ICollection;
				foreach (CustomizationSection elem in partialCuis)
				{
					MacroGroupCollection groups = elem?.MenuGroup?.MacroGroups;
					if (groups != null)
					{
						initFromMacroGroups(groups, commandListControl, elem, commandList);
					}
				}
				commandListControl.menuGroup = mainCui.MenuGroup;
				commandListControl.SetItems(commandList);
				commandListControl.IsControlsAddedToCommandList = false;
			}
		}
		// 源于指令组
		private static void initFromMacroGroups(MacroGroupCollection macroGroups, CommandListControl commandListControl, CustomizationSection custSection, CommandList commandList)
		{
			if (macroGroups?.Owner == null || commandListControl == null) return;

			foreach (MacroGroup macroGroup in macroGroups)
			{
				if (macroGroup != null)
				{
					if (macroGroup.Parent?.Name != null)
					{
						// Groups with a null parent name are skipped. Groups for which IsClassZ is
						// false are User type; the others register their parent name with the
						// combo box, which returns the CommandType to use.
						CommandListFilter.CommandType type = ( !macroGroup.IsClassZ() ? CommandListFilter.CommandType.User : commandListControl.addCommandType(macroGroup.Parent.Name) );

						foreach (MenuMacro item in macroGroup.MenuMacros)
						{
							if (item?.macro != null)
							{
								Macro macro = item.macro;
								addCommandListItemByMacro(commandList, custSection, type, item);
							}
						}
					}
				}
			}

			// Subscribed once per call, after the items are built, whether or not any item was
			// added.
			macroGroups.Owner.MacroNameChanged -= new MacroNameChangedEventHandler(commandListControl.updateItem);
			macroGroups.Owner.MacroNameChanged += new MacroNameChangedEventHandler(commandListControl.updateItem);
		}
		// 把一个指令项目添加到指令列表控件中
		private static void addCommandListItemByMacro(CommandList commandList, CustomizationSection custSection, CommandListFilter.CommandType commandType, MenuMacro menuMacro)
		{
			if (menuMacro?.macro == null || custSection == null) return;

			Macro macro = menuMacro.macro;
			MacroType macroType = macro.type;
			// The item's filter gets the group's command type, the Macro bit and the macro's own
			// type.
			CommandListFilter filter = new CommandListFilter(commandType, macroType);

			commandList.Add( new CommandListItem(custSection, menuMacro, filter) );
		}
		//
		// 添加新的指令
		//
		public static MenuMacro AddNew(CommandListControl commandListControl, CustomizationSection custSection)
		{
			if ( custSection == null || commandListControl == null ) {
				return null;
			}

			// Creates the macro in the section and adds it as a User item. It then rebuilds the
			// view and scrolls to it, resetting the category if the item is hidden, and raises
			// DoubleClick with the current selection.
			MenuMacro newMenuMacro = custSection.CreateNewMenuMacro();

			// 添加指令列表条目
			CommandListFilter.CommandType commandType = CommandListFilter.CommandType.User;
			addCommandListItemByMacro(commandListControl.CommandItems, custSection, commandType, newMenuMacro);
			commandListControl.UpdateCommandListItems();

			// 滚动到新的指令
			commandListControl.ScrollToSingleUid( new UidPair(custSection, newMenuMacro.ElementID) );

			commandListControl.FireCommandDoubleClicked();

			return newMenuMacro;
		}

		public static MenuMacro AddNewMenuMacro(CommandListControl commandListControl, CustomizationSection custSection, MenuMacro menuMacro)
		{
			// Returns null when nothing was added.
			if ( custSection == null || commandListControl == null || commandListControl.CommandItems?.Contains(menuMacro) == true ) {
				return null;
			}

			// 添加指令列表条目
			CommandListFilter.CommandType commandType = CommandListFilter.CommandType.User;
			addCommandListItemByMacro(commandListControl.CommandItems, custSection, commandType, menuMacro);
			commandListControl.UpdateCommandListItems();

			return menuMacro;
		}
	}
}
