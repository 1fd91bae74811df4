/*
 * Does what the CAD program does when it loads the editor, and no more: creates the editor's
 * command hook, hands the editor's host services to the customization library, sets the main
 * customization file given on the command line, and raises the typed command given there, or,
 * given -class and the class name of a selected object, opens the editor on its quick properties.
 * Usage: HostStart <main customization file> [CUI|SHORTCUTS|TOOLBARS|WSSETTINGS|WSSAVE]
 *        HostStart <main customization file> -class <class name, e.g. AcDbLine or AcDb3dSolid{subtype GUID}>
 */
using System;
using System.IO;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Windows.Data;
using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace HostStart
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: HostStart <main customization file> [CUI|SHORTCUTS|TOOLBARS|WSSETTINGS|WSSAVE | -class <class name>]");
                return 2;
            }
            // The program's WPF application, so that the editor's pack URIs resolve.
            new System.Windows.Application();
            Commands.CreateInstance();
            CustomizationSection.HostServices = CustomizationHostServices.Instance();
            Application.SetSystemVariable("MENUNAME", Path.GetFullPath(args[0]));
            if (args.Length > 2 && args[1] == "-class")
                Commands.CustomizeQuickProperties(args[2]);
            else
                RibbonUpdataEngine.Instance().RaiseNetCommandStart(args.Length > 1 ? args[1] : "CUI");
            return 0;
        }
    }
}
