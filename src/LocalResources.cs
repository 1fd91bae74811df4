/*
 * Finds localized strings and resource streams in two resource libraries that are created through
 * the resource center on first use. A string is looked up in the database library first and in the
 * CUI library only when the first gives nothing.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region [using]

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;
    using Windows.Data;
    using Windows.Presentation;
    using Windows.Presentation.Controls;

    #endregion

    /// <summary>
    ///  Summary description for LocalResources.
    /// </summary>
    internal class LocalResources
    {
        /// <summary>
        /// Each library is kept for the rest of the process once created; a null result from the
        /// resource center leaves its field null, so creation is tried again on the next call.
        /// </summary>
        protected static IResource          mCuiResDll;
        protected static IResource          mDbResDll;

        public static string GetString(string id)
        {
            string str = null;

            if (null == mDbResDll)
                mDbResDll = ZwResourceCenter.Instance?.CreateResourceLibrary("ZwCuixDatabaseRes.dll", true, "ZwCuixDatabaseRes");
            str = mDbResDll?.getResourceString(id);
            if (!string.IsNullOrEmpty(str))
                return str;

            if (null == mCuiResDll)
                mCuiResDll = ZwResourceCenter.Instance?.CreateResourceLibrary("ZwCuiRes.dll", true, "ZwCuiRes");
            // When neither library has a non-empty string for the id, the result is whatever the
            // second library returns, which may be null.
            str = mCuiResDll?.getResourceString(id);
            
            return str;
        }

        /// <summary>
        /// 获得资源流
        /// </summary>
        /// <param name="name">图片名字</param>
        /// <returns></returns>
        public static StreamResourceInfo GetResourceStream(string name)
        {
            // Loads the CUI library before the pack URI, which names that same resource assembly,
            // is resolved; for example "Copy.png" is looked up in that assembly's Resources
            // folder.
            if (null == mCuiResDll)
                mCuiResDll = ZwResourceCenter.Instance?.CreateResourceLibrary("ZwCuiRes.dll", true, "ZwCuiRes");

            string path = "pack://application:,,,/ZwCuiRes;component/Resources/" + name;
            var uri = new Uri(path);
            return System.Windows.Application.GetResourceStream(uri);
        }
    }
}
