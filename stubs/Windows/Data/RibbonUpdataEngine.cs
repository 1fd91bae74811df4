// Stand-in for the ZaldeLix CAD program's API (its ribbon engine); not part of the editor.
using System;
using System.Collections.Generic;
using System.IO;
using EvnoTec.ZaldeLix.ApplicationServices;
using EvnoTec.ZaldeLix.Customization;
using CoreApplication = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace EvnoTec.ZaldeLix.Windows.Data
{
    /// <summary>
    /// The program's engine behind the ribbon and the typed commands: it announces typed .NET
    /// commands, saves workspaces into the main customization file and answers questions about
    /// the loaded customization files. The main customization file is the one at the path held by
    /// the system variable MENUNAME.
    /// </summary>
    public class RibbonUpdataEngine
    {
        /// <summary>What isMacroAliasNameDuplicate gives for an alias that a command already has.</summary>
        public const int AliasDuplicate = 5;

        private static RibbonUpdataEngine sInstance;
        private bool mMainFrameHelpEnabled = true;

        /// <summary>Raised when a .NET command is typed, with the command's name.</summary>
        public event CommandEventHandler NetCommandStartEvent;

        public static RibbonUpdataEngine Instance()
        {
            return sInstance ?? (sInstance = new RibbonUpdataEngine());
        }

        /// <summary>Whether the main frame answers F1 with help; off while a dialog handles it.</summary>
        public bool MainFrameHelpEnabled
        {
            get { return mMainFrameHelpEnabled; }
        }

        private static string MainCustomizationFile
        {
            get { return CoreApplication.GetSystemVariable("MENUNAME") as string; }
        }

        /// <summary>Runs a typed command: raises NetCommandStartEvent with its name.</summary>
        public void RaiseNetCommandStart(string commandName)
        {
            NetCommandStartEvent?.Invoke(this, new CommandEventArgs(commandName));
        }

        public void EnableMainFrameHelp(bool enable)
        {
            mMainFrameHelpEnabled = enable;
        }

        /// <summary>
        /// Saves the current layout as the named workspace of the main customization file: the
        /// workspace named by WSCURRENT (or the first one) is copied under that name, in place of
        /// a workspace of the same name, made current and the file saved. A file without
        /// workspaces gets a new empty one.
        /// </summary>
        public void WorkspaceSaveAs(string name)
        {
            string file = MainCustomizationFile;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(file))
                return;
            CustomizationSection section = new CustomizationSection(file);
            WorkspaceCollection workspaces = section.Workspaces;
            string current = CoreApplication.GetSystemVariable("WSCURRENT") as string;
            Workspace source = (current == null ? null : workspaces.FindByName(current) as Workspace)
                ?? (workspaces.Count > 0 ? workspaces[0] as Workspace : null);
            Workspace saved = workspaces.FindByName(name) as Workspace;
            if (saved == null || saved != source)
            {
                if (saved != null)
                    workspaces.Remove(saved);
                if (source == null)
                {
                    saved = new Workspace(section, name);
                }
                else
                {
                    ContainerCloneAction action = ContainerCloneAction.Rename;
                    saved = (Workspace)workspaces.Clone(source, null, ref action);
                    saved.Name = name;
                }
            }
            CoreApplication.SetSystemVariable("WSCURRENT", saved.Name);
            section.Save();
        }

        /// <summary>
        /// Whether a command of the loaded customization files (the main file and its partial
        /// files, as saved) already has the alias: <see cref="AliasDuplicate"/> if one has, 0 if
        /// none has.
        /// </summary>
        public int isMacroAliasNameDuplicate(string alias)
        {
            string file = MainCustomizationFile;
            if (string.IsNullOrEmpty(alias) || string.IsNullOrEmpty(file))
                return 0;
            CustomizationSection main = new CustomizationSection(file, true, false);
            List<CustomizationSection> sections = new List<CustomizationSection> { main };
            string folder = Path.GetDirectoryName(Path.GetFullPath(main.CUIFileName));
            foreach (string partial in main.PartialCuiFiles)
                sections.Add(new CustomizationSection(Path.Combine(folder, partial), true, false));
            foreach (CustomizationSection section in sections)
            {
                if (section.findMenuMacroByMacroAlia(alias, null) != null)
                    return AliasDuplicate;
            }
            return 0;
        }

        /// <summary>
        /// The full path of a file found by name in the program's search folders: the folders of
        /// SUPPORTPATH (separated by ';'), then the folder of the main customization file; null
        /// when none holds it.
        /// </summary>
        public static string findFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            List<string> folders = new List<string>();
            string supportPath = CoreApplication.GetSystemVariable("SUPPORTPATH") as string;
            if (!string.IsNullOrEmpty(supportPath))
                folders.AddRange(supportPath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            string mainFile = MainCustomizationFile;
            if (!string.IsNullOrEmpty(mainFile))
                folders.Add(Path.GetDirectoryName(Path.GetFullPath(mainFile)));
            foreach (string folder in folders)
            {
                string path = Path.Combine(folder.Trim(), fileName);
                if (File.Exists(path))
                    return Path.GetFullPath(path);
            }
            return null;
        }
    }
}
