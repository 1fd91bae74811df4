/*
 * Supplies host-side answers to the customization engine through one shared instance: trimming of
 * expression strings, file lookup through the ribbon update engine, a profile switch for large
 * toolbar buttons, the ordered list of loaded menu group names, and image lookups handed to
 * ImageManager. Several members return fixed values (null, false or 0) or do nothing. Callers get
 * the object from Instance(), so they all share it. The only state involved is what the static
 * Document, MainWindow and ImageManager members expose.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Media;
using EvnoTec.ZaldeLix.ApplicationServices;
using EvnoTec.ZaldeLix.ApplicationServices.Core;
using EvnoTec.ZaldeLix.Runtime;
using EvnoTec.ZaldeLix.Windows.Data;
using EvnoTec.ZaldeLix.Windows.Ribbon;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// This is the class responsible for gathering global information that IMenu and
    /// IToolbar need in order to do their jobs.
    /// 
    /// </summary>
    public class CustomizationHostServices : IHostServices, IInternalHostServices
    {
        /// <summary>
        /// Created once when the type initializes; Instance() returns this same object on every
        /// call instead of building a new one.
        /// </summary>
        internal static CustomizationHostServices customizationHostServices = new CustomizationHostServices();

        public static CustomizationHostServices Instance()
        {
            return customizationHostServices;
        }

        /// <summary>
        /// Reduces the string in two stages. The first stage applies only when the string starts
        /// with '$'. If it contains '~', the text after the '~' is kept, minus everything up to and
        /// including the first ')' in that text: "$(x)~ab)cd" gives "cd", and the sample below
        /// gives "Not Snapped%A%1/1" because its text after the '~' has no ')'. If there is no '~'
        /// but there is "!.", the same is done from two characters past the '!'. The second stage
        /// removes one bracketed run.
        /// </summary>
        public string GetDieselEvalString(string dieselExpression)
        {
            // A null input returns null at once. An empty string passes both stages unchanged and
            // comes back as "".
            if (dieselExpression == null)
                return null;

            string returnExpression = null;
            if (dieselExpression.IndexOf("$") == 0)
            {
                //$(if(or(eq,$(getvar,WORLD UPDATE),1),12)))~Not Snapped%A%1/1
                if (dieselExpression.Contains("~"))
                {
                    int tildeIndex = dieselExpression.IndexOf("~");
                    string subStr = dieselExpression.Substring(tildeIndex + 1, dieselExpression.Length - tildeIndex - 1);
                    // IndexOf gives -1 when the text after the '~' has no ')'. The +1 below then
                    // adds 0, so that whole text is kept.
                    int rightBracket2Index = subStr.IndexOf(")");
                    returnExpression = dieselExpression.Substring((tildeIndex + 1) + (rightBracket2Index + 1), dieselExpression.Length - ((tildeIndex + 1) + (rightBracket2Index + 1)));
                }
                //$(if,(or,(eq,$(getvar,PLINETYPE),0),(eq,$(getvar,PLINETYPE),2)),!.$(if,$(eq,$(getvar,PLINETYPE),0),PLINE,2DPOLY),2LPOLY)^C^C$(if,$(eq,$(getvar,PLINETYPE),0),PLINE,2DPOLY)
                else if (dieselExpression.Contains("!."))
                {
                    int exclamatDotIndex = dieselExpression.IndexOf("!.");
                    // Starts two characters past the '!', so the "!." pair itself is skipped.
                    string subStr = dieselExpression.Substring((exclamatDotIndex + 1) + 1, dieselExpression.Length - ((exclamatDotIndex + 1) + 1));
                    int rightBracket2Index = subStr.IndexOf(")");
                    returnExpression = dieselExpression.Substring(((exclamatDotIndex + 1) + 1) + (rightBracket2Index + 1), dieselExpression.Length - (((exclamatDotIndex + 1) + 1) + (rightBracket2Index + 1)));
                }
                else
                {
                    returnExpression = dieselExpression;
                }
            }
            else
            {
                returnExpression = dieselExpression;
            }

            //Remove all strings after the first complete bracket
            //also remove "$"string "(" string ")".
            //like getvar(periodicrevision)
            int leftBracketIndex = returnExpression.IndexOf("(");
            // A '(' at index 0 is left alone because of the > 0 test, and only the first '(' and
            // the first ')' after it are handled, once. Example: "getvar(periodicrevision)" has
            // '(' at 6 and ')' at 23, so the prefix "getvar" plus an empty remainder gives
            // "getvar".
            if (leftBracketIndex > 0)
            {
                string tempStr = returnExpression.Substring(0, leftBracketIndex);

                int rightBracket2Index = returnExpression.IndexOf(")", leftBracketIndex);
                // The ')' is searched from the '(' onward, so a ')' before it is kept in the
                // prefix.
                if (rightBracket2Index >= 0)
                {
                    // Text after the ')' is kept, so anything that follows the bracketed run
                    // survives. With no ')' after the '(', the string from the first stage is
                    // returned unchanged.
                    string tempStr2 = returnExpression.Substring((rightBracket2Index + 1), returnExpression.Length - (rightBracket2Index + 1));
                    return tempStr + tempStr2;
                }
            }
            return returnExpression;
        }

        public string RegistryProductRootKey()
        {
            return null;
        }

        public void DisplayMessage(string message, string title)
        {
            MainWindow.ShowAlert(message);
        }

        public void WriteMessage(string message)
        {
        }

        public bool IsOEM()
        {
            return false;
        }

        public int QueryMode()
        {
            return 0;
        }

        public string FindFile(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                return null;
            }
            // A null or empty name returns null without calling the engine. If findFile throws,
            // the exception is swallowed and sSearchfileName is still null, so a failure and a
            // file that is not found both return null.
            string sSearchfileName = null;
            try
            {
                sSearchfileName = RibbonUpdataEngine.findFile(fileName);
                if (String.IsNullOrEmpty(sSearchfileName))
                {
                    return null;
                }
            }
            catch (System.Exception)
            {

            }
            return sSearchfileName;
        }

        public CustomizationSection EnterpriseCUIFile()
        {
            return null;
        }

        public void InsertMenuOnMenuBar(string menuGroupName, string alias)
        {
        }

        //use drawing settings if it is not loaded
        public bool ToolBarUseLargeImage()
        {
            // Any failure while opening the profile or reading the value ends in the empty catch
            // and gives false, and so does a missing LargeButtons property. The comparison ignores
            // case, so "YES" and "Yes" also return true.
            try
            {
                IConfigurationSection section = EvnoTec.ZaldeLix.ApplicationServices.Core.Application.UserConfigurationManager.OpenCurrentProfile();
                section = section.OpenSubsection("Toolbars");
                if (section.Contains("LargeButtons"))
                {
                    String option = section.ReadProperty("LargeButtons", "no") as String;
                    if (String.Compare(option, "yes", true, CultureInfo.InvariantCulture) == 0)
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Helper method for the AliasEditor, it scans the menugroups source collection
        /// </summary>
        /// <returns></returns>
        public ArrayList GetLoadedMenuGroupNames()
        {
            // The main file's group comes first, then each partial file's group in the order
            // getOrderedPartialCUIs returns; duplicates are not removed. With no main file loaded
            // the list is empty, never null.
            ArrayList menuGroupNames = new ArrayList();
            if (Document.MainCuiFile != null)
            {
                menuGroupNames.Add(Document.MainCuiFile.MenuGroupName);
                ArrayList Partialfiles = Document.getOrderedPartialCUIs(Document.MainCuiDoc);
                foreach (CustomizationSection sec in Partialfiles)
                {
                    menuGroupNames.Add(sec.MenuGroupName);
                }
                return menuGroupNames;
            }
            return menuGroupNames;
        }

        public void GeneratePropertyCollection(ObjectType objectType)
        {
            QuickPropertyControl.GeneratePropertyCollection(objectType);
        }

        /// <summary>
        /// Determines whether lazy loading for image as well as other features are turned on
        /// </summary>
        /// <returns></returns>
        public bool LazyLoading()
        {
            // True only when the main window exists and is visible; before it is created, or while
            // it is hidden or collapsed, this gives false.
            if (MainWindow.Instance == null)
            {
                return false;
            }

            return MainWindow.Instance.Visibility == System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Gets the bitmap associated with an image id from a particular group
        /// </summary>
        /// <param name="imageId"></param>
        /// <param name="groupName"></param>
        /// <param name="small"></param>
        /// <returns></returns>
        public Bitmap GetBitmap(string imageId, string groupName, bool small, bool returnNull = false)
        {
            // All arguments, including returnNull, go straight to ImageManager, which decides what
            // an unknown id yields.
            return ImageManager.GetBitmap(imageId, groupName, small, returnNull);
        }

        /// <summary>
        /// Gets the ImageSource associated with an image id from a particular group
        /// </summary>
        /// <param name="imageId"></param>
        /// <param name="groupName"></param>
        /// <param name="small"></param>
        /// <returns></returns>
        public ImageSource GetImageSource(string imageId, string groupName, bool small, bool returnNull = false)
        {
            return ImageManager.GetImageSoure(imageId, groupName, small, returnNull);
        }
    }
}
