// Stand-in for the ZaldeLix CAD program's API (its resource libraries); not part of the editor.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Windows.Data
{
    /// <summary>
    /// Hands out the program's resource libraries (assemblies that carry a string table) and the
    /// images of customization files.
    /// </summary>
    public class ZwResourceCenter
    {
        private const string ResourcesExtension = ".resources";
        private static readonly ZwResourceCenter sInstance = new ZwResourceCenter();

        public static ZwResourceCenter Instance
        {
            get { return sInstance; }
        }

        /// <summary>
        /// The library of the resource assembly of that name: loaded by name, or from the file
        /// beside the stand-in's own assembly. Its strings come from the assembly's first string
        /// table (a *.resources other than the XAML one, *.g.resources). Null when there is no
        /// such assembly or it has no string table.
        /// </summary>
        /// <param name="dllName">The assembly's file name, e.g. "ZwCuiRes.dll".</param>
        /// <param name="localized">Kept for the program's signature.</param>
        /// <param name="assemblyName">The assembly's name, e.g. "ZwCuiRes".</param>
        public IResource CreateResourceLibrary(string dllName, bool localized, string assemblyName)
        {
            Assembly assembly = LoadAssembly(dllName, assemblyName);
            string table = assembly?.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(ResourcesExtension, StringComparison.Ordinal) && !name.EndsWith(".g" + ResourcesExtension, StringComparison.Ordinal));
            if (table == null)
                return null;
            return new ResourceLibrary(new ResourceManager(table.Substring(0, table.Length - ResourcesExtension.Length), assembly));
        }

        /// <summary>
        /// The image of a customization file: the stand-in keeps no image data, so an image id
        /// gives a blank 16x16 placeholder and no id gives null.
        /// </summary>
        public static Bitmap GetBitmapFromFile(CustomizationSection section, string fileName, string imageId)
        {
            return string.IsNullOrEmpty(imageId) ? null : new Bitmap(16, 16);
        }

        private static Assembly LoadAssembly(string dllName, string assemblyName)
        {
            try
            {
                return Assembly.Load(assemblyName);
            }
            catch (IOException)
            {
                // Not found by name: try the file beside the stand-in.
            }
            string path = Path.Combine(Path.GetDirectoryName(typeof(ZwResourceCenter).Assembly.Location), dllName);
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
