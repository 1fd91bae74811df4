/*
 * Keeps a process-wide registry of opened customization documents, each wrapping one
 * CustomizationSection. Documents are keyed by a normalized file name, and a second table holds
 * the partial documents keyed by menu group name. Opening goes through openFile, which returns an
 * already registered document or builds a new one and registers it through AddOpenedDocument.
 * Registration hooks the menu group's change events when the main window exists and raises
 * DocumentOpened. One document is held as the main document, and partial documents that match it
 * by file or group name, or that are already loaded, are rejected. Saving as, restoring, renaming
 * a group and closing all keep both tables and each document's count in step.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using EvnoTec.ZaldeLix.Customization;

namespace EvnoTec.ZaldeLix.Customization
{
    public class Document 
    {
        #region Members

        /// <summary>
        /// Null while the document has no name: IsNewFile then reports true, Save refuses to write,
        /// and Filename yields an empty string.
        /// </summary>
        private string mFilename;
        private int mRefCount;
        /// <summary>
        /// Keys are always storedFilename forms, so lookups ignore case and extension; values are
        /// Document instances, main and partial alike.
        /// </summary>
        static Hashtable mDocuments = new Hashtable();
        /// <summary>
        /// Holds only partial documents, keyed by menu group name; the main document is never added
        /// here by the code below.
        /// </summary>
        static Hashtable mPartialGroups = new Hashtable();
        #endregion

        #region Constructor/Destructor
        /// Constructor for Document
        public Document(string fname)
        {
            // If the section cannot be built, the constructor throws and nothing is registered;
            // openFile turns that into an alert.
            this.CUIFile = new CustomizationSection(fname);
            mFilename = fname;

            // Inside the customization command the next Save asks the section for a backup; Save
            // clears the flag afterwards, so only the first successful save does.
            if (Commands.IsInCUICommand)
            {
                ShouldBackup = true;
            }
        }

        /// <summary>
        /// Chains to the three-argument form with message boxes enabled.
        /// </summary>
        public Document(string fname, bool readOnly) : this(fname, readOnly, true)
        {
            
        }

        public Document(string fname, bool readOnly, bool showMsgBox)
        {
            this.CUIFile = new CustomizationSection(fname, readOnly, showMsgBox);
            mFilename = fname;

            if (Commands.IsInCUICommand)
            {
                ShouldBackup = true;
            }
        }

        public void Close()
        {
            RemoveOpenedDocument(this);
        }

        public static void RemoveOpenedDocument(Document document)
        {
            // Quietly ignores a null document, a document without a section or name, and a file
            // that is not registered.
            if (document?.CUIFile == null || string.IsNullOrEmpty(document.Filename) || !mDocuments.Contains(document.Filename))
            {
                return;
            }

            try
            {
                // AddOpenedDocument is the only place that raises the count, and openFile hands
                // back a registered document without raising it, so one Close after one
                // registration removes both entries.
                document.mRefCount--;
                if (document.mRefCount == 0)
                {
                    mDocuments.Remove(document.Filename);
                    // The partial entry is dropped by the group's current name; any exception
                    // here, such as a missing menu group, is swallowed by the catch below.
                    mPartialGroups.Remove(document.CUIFile.MenuGroup.Name);
                }
            }
            catch (Exception ex)
            {
            } 
        }

 
        /// <summary>
        /// Empties both tables and forgets the main document, so the next OpenMainCUIFile loads it
        /// from disk again.
        /// </summary>
        public static void CloseAll()
        {
            mDocuments.Clear();
            mPartialGroups.Clear();
            MainCuiDoc = null;
        }

        #endregion

        #region Static Properties
        /// <summary>
        /// Set only by OpenMainCUIFile, OpenFileForMain and CloseAll.
        /// </summary>
        public static Document MainCuiDoc { get; private set; }

        /// <summary>
        /// A live view of the registry values in Hashtable order, which is not the order of
        /// opening.
        /// </summary>
        public static ICollection Documents
        {
            get { return mDocuments.Values; }
        }

        public static ICollection PartialDocuments
        {
            get 
            {
                return mPartialGroups.Values;
            }
        }
        #endregion

        #region Non-static Properties

        public bool IsNewFile 
        { 
            get { return mFilename == null; } 
        }

        public CustomizationSection CUIFile { get; private set; } = null;

        internal bool ShouldBackup { get; set; }

        /// <summary>
        /// Reports a change either when the section says so or when the section was loaded from a
        /// file whose extension is not EXTENSION_OPC (compared without case), so such a file always
        /// counts as modified and gets rewritten.
        /// </summary>
        public bool IsModified
        {
            get 
            {
                // Check if CUI file has been modified
                if (CUIFile.IsModified)
                {
                    return true;
                }

                // Modify file if CUIFile.isModified is not set and the file is not a OPC file. This is to
                // account for migration of a CUI file
                string ext = System.IO.Path.GetExtension(CUIFile.CUIOriginalFileName);
                if (ext != null &&
                     string.Compare(
                        ext,
                        CustomizationSection.EXTENSION_OPC, 
                        true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    return true;
                }

                return false;
            } 
        }

        /// <summary>
        /// The getter always normalizes, while the setter stores the value as given; openFile and
        /// SaveAs store the already normalized form.
        /// </summary>
        public string Filename
        {
            get { return storedFilename(mFilename); }
            set { mFilename = value; }
        }

        /// <summary>
        /// Null when no main document is open.
        /// </summary>
        public static CustomizationSection MainCuiFile
        {
            get
            {
                if (MainCuiDoc == null)
                {
                    return null;
                }
                return MainCuiDoc.CUIFile;
            }
        }

        /// <summary>
        /// The backup sits beside the section's file, where Save writes it, with the backup
        /// extension. Any path error counts as no backup.
        /// </summary>
        private bool IsBackupCUIXExist
        {
            get
            {
                bool exist= false;

                try
                {
                    string backupFile = System.IO.Path.ChangeExtension(CUIFile.CUIFileName, CustomizationSection.EXTENSION_BACKUP);
                    exist= System.IO.File.Exists(backupFile);
                }
                catch
                {
                }

                return exist;
            }
        }

        /// <summary>
        /// Looks for a file with the section's file name in MainWindow.UserDataCacheLangPath; the
        /// two are joined by plain concatenation, so that path has to end with a separator, and any
        /// path error counts as no copy.
        /// </summary>
        private bool IsOriginalCUIXExist
        {
            get
            {
                bool exist= false;

                try
                {
                    string copyCUIFile = string.Concat(MainWindow.UserDataCacheLangPath , System.IO.Path.GetFileName(CUIFile.CUIFileName));
                    exist = System.IO.File.Exists(copyCUIFile);
                }
                catch
                {
                }

                return exist;
            }
        }

        /// <summary>
        /// Gates RestoreBackup(false): needs the backup beside the section's file and a writable
        /// section.
        /// </summary>
        public bool CanBeRestored
        {
            get
            {
                if (!IsBackupCUIXExist || CUIFile.ReadOnly)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gates RestoreBackup(true): needs the cached copy and a writable section.
        /// </summary>
        public bool CanBeReset
        {
            get
            {
                if (!IsOriginalCUIXExist || CUIFile.ReadOnly)
                    return false;
                return true;

            }
        }
        #endregion

        #region Static Functions for Opening Documents

        /// <summary>
        /// Raised after each successful registration and after every RestoreBackup, including one
        /// whose restore failed; the sender is the document.
        /// </summary>
        public static event EventHandler DocumentOpened;

        /// <summary>
        /// Returns the current main document without touching MainCUIPath again; only the overload
        /// below forces a reload.
        /// </summary>
        public static Document OpenMainCUIFile()
        {
            if (MainCuiDoc != null)
                return MainCuiDoc;

            MainCuiDoc = openFile(MainWindow.MainCUIPath);
            return MainCuiDoc;
        }

        public static Document OpenMainCUIFile(string mainCUIPath)
        {
            // Cleared first so a failed open leaves no main document instead of the previous one.
            MainCuiDoc = null;
            MainCuiDoc = openFile(mainCUIPath);
            return MainCuiDoc;
        }

        /// <summary>
        /// Shows a file dialog filtered by the resource string; cancelling yields null, which
        /// openFile(string, bool) turns into a null document.
        /// </summary>
        static private string openFile()
        {
            string fileType = LocalResources.GetString("IDS_CustomizationFileType");
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = fileType;
            if(fileDlg.ShowDialog() != DialogResult.OK)
                return null;

            return fileDlg.FileName;
        }

        public static Document openFile(string filename)
        {
            return openFile(filename, false);
        }
        
        /// <summary>
        /// Shared by every open path; reuses a registered document when the normalized name
        /// matches, otherwise creates, names and registers a new one.
        /// </summary>
        static private Document openFile(string filename, bool readOnly)
        {
            //If its an open document, try to find it
            if (filename == null || filename == String.Empty)
                return null;

            try
            {
                // Because the key is normalized, two paths that differ only in case or extension
                // reach the same entry.
                string fnameBrief = storedFilename(filename);

                if (mDocuments.Contains(fnameBrief))
                {
                    Document cuiDoc = (Document) mDocuments[fnameBrief];
                    return cuiDoc;
                }

                //Create a new document
                Document newDoc = new Document(filename, readOnly);
                // The document's name becomes the normalized key, while the section keeps the path
                // it was loaded from.
                newDoc.Filename = fnameBrief;
                // AddOpenedDocument swallows its own failures, so a document whose group has no
                // name is still returned here but left out of the registry.
                AddOpenedDocument(newDoc);
                return newDoc;
            }
            catch(FileSaveException fsEx)
            {
                ShowAlert(fsEx.Message);
            }

            catch(Exception ex)
            {
                // Any other failure, including one from the section constructor, reports the
                // requested path through the localized format string.
                string formatstr =	LocalResources.GetString("IDS_UnableToOpenCustomizationFile");
                string message = string.Format(formatstr, filename);
                ShowAlert(message);
            }
            return null;
        }

        /// <summary>
        /// Returns the existing main document when it has a section; otherwise prompts for a file,
        /// and a cancelled dialog leaves MainCuiDoc null.
        /// </summary>
        static public Document OpenFileForMain()
        {
            if (MainCuiFile != null)
            {
                return MainCuiDoc;
            }

            string filename = openFile();
            MainCuiDoc = openFile(filename, false);
            return MainCuiDoc;
        }

        public static Document OpenFileForPartial()
        {
            string filename = openFile();
            return OpenFileForPartial(filename, false);
        }


        /// <summary>
        /// Checks run in order: same normalized file as the main document, open or reuse, same
        /// group name as the main document, group already loaded, then conversion and registration.
        /// openFile has already registered the document by file name before the group checks, and
        /// the rejections do not undo that.
        /// </summary>
        public static Document OpenFileForPartial(string filename, bool readOnly)
        {
            string storesFileName = storedFilename(filename);
            if (MainCuiDoc != null && storesFileName == MainCuiDoc.Filename)
            {
                string msg = LocalResources.GetString("IDS_CUI_SAME_TO_MAIN_CUI_FILE");
                ShowAlert(msg);
                return null;
            }

            Document cuiDoc = openFile(filename, readOnly);
            if (cuiDoc == null)
            {
                return null;
            }

            string menuName = cuiDoc.CUIFile?.MenuGroup?.Name;
            if (!String.IsNullOrEmpty(menuName))
            {
                // PIK01572993 - we reject a load of same CUIX file as main CUI 
                if (MainCuiDoc?.CUIFile?.MenuGroup?.Name == menuName)
                {
                    string msg = LocalResources.GetString("IDS_CUI_SAME_TO_MAIN_CUI_NAME");
                    ShowAlert(msg);
                    return null;
                }
            }

            // PIK01572605 - avoid repeatedly loading existing partial files.
            if (mPartialGroups.Contains(menuName))
            {
                string msg = LocalResources.GetString("ID_CUI3781");
                ShowAlert(msg);
                return null;
            }

            // A section whose save target differs from the file it was read from, ignoring case,
            // is written once before it is recorded as a partial.
            if (cuiDoc.CUIFile != null
                && string.Compare(cuiDoc.CUIFile.CUIFileName,
                                  cuiDoc.CUIFile.CUIOriginalFileName,
                                  true, System.Globalization.CultureInfo.InvariantCulture) != 0)
            {
                //If opened as non-CUIX file, save as CUIX
                cuiDoc.Save();
            }

            //Store partial group file
            mPartialGroups.Add(menuName, cuiDoc);

            return cuiDoc;
        }

        /// <summary>
        /// Searches the whole file registry, so it also finds the main document or any other
        /// registered one, not only partials.
        /// </summary>
        public static Document GetPartialDocument(string filename)
        {
            string storedFileName = storedFilename(filename);
            if (mDocuments.Contains(storedFileName))
            {
                return mDocuments[storedFileName] as Document;
            }

            //Not there
            return null;
        }
        #endregion

        #region Static Helper Functions

        static void ShowAlert(string message)
        {
            MainWindow.ShowAlert(message);
        }
        #endregion

        #region Non-static Functions


        /// <summary>
        /// Returns false without writing for an unnamed document; only FileSaveException is caught,
        /// and other exceptions reach the caller.
        /// </summary>
        public bool Save()
        {
            try
            {
                //have to have a name...
                if(mFilename == null)
                    return false;

                this.CUIFile.Save(ShouldBackup);
                ShouldBackup = false;
                return true;
            }
            catch(FileSaveException fsEx)
            {
                ShowAlert(fsEx.Message);
            }
            return false;
        }

        /// <summary>
        /// Refuses a target whose normalized name is registered to another document; saving under
        /// the document's own name is allowed. The section is written before the tables change, so
        /// a write failure leaves the registry untouched.
        /// </summary>
        public bool SaveAs(string filename)
        {
            string brief = storedFilename(filename);

            //If its already open, don't ok it
            if(brief != this.Filename && mDocuments.Contains(brief))
                return false;

            this.CUIFile.SaveAs(filename);
            // Read before deregistering, since RemoveOpenedDocument drops the group entry once the
            // count reaches zero.
            bool isPartial = IsPartialDoc(this);

            // Filename is empty only when no name was held, in which case nothing was registered
            // to remove.
            if (this.Filename != string.Empty)
            {
                // if this is a new file name, it has not yet been added to the open documents.
                Document.RemoveOpenedDocument(this);
            }

            // Re-registering under the new key brings the count back to one and fires
            // DocumentOpened again.
            mFilename = brief;
            AddOpenedDocument(this);
            // A partial stays a partial under its new name.
            if (isPartial)
            {
                mPartialGroups[CUIFile.MenuGroup.Name] = this;
            }

            return true;
        }


        /// <summary>
        /// Null becomes an empty string; anything else is lowercased and has its extension
        /// replaced. For example "C:\Data\Main.Cui" becomes "c:\data\main" with the EXTENSION_OPC
        /// extension. Applying it twice gives the same result.
        /// </summary>
        static string storedFilename(string filename)
        {
            if (filename == null)
            {
                return String.Empty;
            }

            string lowerCaseFilename = filename.ToLower();
            return System.IO.Path.ChangeExtension(lowerCaseFilename, CustomizationSection.EXTENSION_OPC);
        }
        #endregion

        #region Opened Document Functions
        /// <summary>
        /// A null document or section throws to the caller; every later failure, such as a group
        /// without a name or a file name already registered (Hashtable.Add rejects duplicate keys),
        /// is swallowed, leaving the count unchanged and no event raised.
        /// </summary>
        public static void AddOpenedDocument(Document doc)
        {
            if (doc?.CUIFile == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                string docPrefix = doc.CUIFile.MenuGroup?.Name;
                string docFilename = storedFilename(doc.Filename);

                if (docPrefix == null)
                {
                    throw new ArgumentException();
                }

                mDocuments.Add(docFilename, doc);
                doc.mRefCount++;
                // RestoreBackup unhooks and rehooks these same three handlers when it swaps the
                // section.
                if (MainWindow.Instance != null)
                {
                    doc.CUIFile.MenuGroup.ShortcutKeyChanged += MainWindow.Instance.ShortcutKeyListControl.updateItem;
                    doc.CUIFile.MenuGroup.MenuGroupNameChanged += updateMenuGroupName;
                    doc.CUIFile.MenuGroup.DoubleClickDxfNameChanged += DoubleClickActionsTVItem.DxfNameChanged;
                }

                fireDocumentOpened(doc);
            }
            catch (Exception ex)
            {
            } 
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread, with the document as sender and empty
        /// arguments.
        /// </summary>
        private static void fireDocumentOpened(Document doc)
        {
            // Fire doc opened event
            if (DocumentOpened != null)
            {
                DocumentOpened(doc, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Handles a menu group rename: the partial table is rekeyed from the old to the new name.
        /// The same rekey is tried on the file registry, where it changes nothing unless a key
        /// equals the old group name. Then the command list is refreshed and images are forced to
        /// reload.
        /// </summary>
        internal static void updateMenuGroupName(object sender, MenuGroupNameChangedEventArgs e)
        {
            MenuGroup menuGroup = sender as MenuGroup;
            if (menuGroup == null || e == null)
            {
                return;
            }

            // Update hash table containing the partial menu group
            updateHashTable(mPartialGroups, e.OldName, menuGroup.Name);
            updateHashTable(mDocuments, e.OldName, menuGroup.Name);

            if (MainWindow.Instance != null)
            {
                MainWindow.Instance.commandListControl?.commandTypeComoBox?.modifyCommandType(e.OldName, menuGroup.Name);
                MainWindow.Instance.commandListControl?.UpdateCommandListItems();

                // clear image cache so that any image selected are reloaded
                ImageManager.Clear();

                // Reload image list control if they have been initialised
                MainWindow.Instance.ImageListIntialized = false;
            }
        }

        /// <summary>
        /// A missing old key does nothing. The indexer overwrites an existing entry under the new
        /// name instead of throwing: with {"G1": d, "G2": e}, renaming G1 to G2 leaves {"G2": d}.
        /// </summary>
        private static void updateHashTable(Hashtable hashtable, string oldName, string newName)
        {
            if (hashtable.Contains(oldName))
            {
                object value = hashtable[oldName];
                hashtable.Remove(oldName);

                // Hashtable only support a single value for each key
                hashtable[newName] = value;
            }
        }


        /// <summary>
        /// Membership is by the group's current name, so only documents recorded by
        /// OpenFileForPartial or SaveAs count as partial.
        /// </summary>
        public static bool IsPartialDoc(Document doc)
        {
            if (doc == null || doc.CUIFile == null || doc.CUIFile.MenuGroup.Name == null)
            {
                return false;
            }

            string groupname = doc.CUIFile.MenuGroup.Name;


            return mPartialGroups.Contains(groupname);
        }

        /// <summary>
        /// Keeps the order of the section's partial file list; entries that are not registered
        /// under their normalized name are skipped, so the result can be shorter than the list.
        /// </summary>
        public static ArrayList getOrderedPartialCUIs(Document doc)
        {
            ArrayList docs = new ArrayList(doc.CUIFile.PartialCuiFiles.Count);

            foreach (string partialStr in doc.CUIFile.PartialCuiFiles)
            {
                Document partialDoc = GetPartialDocument(partialStr);
                if (partialDoc != null)
                {
                    docs.Add(partialDoc.CUIFile);
                }
            }
            return docs;
        }

        /// <summary>
        /// An unregistered file does nothing; otherwise the group entry is dropped at once, and the
        /// file entry goes through the count in RemoveOpenedDocument.
        /// </summary>
        public static void RemovePartialFile(string filename)
        {
            string fnameBrief = storedFilename(filename);

            if (mDocuments.Contains(fnameBrief))
            {
                Document doc = (Document)mDocuments[fnameBrief];

                // Remove from hashtable of partial files
                string menuName = doc.CUIFile.MenuGroup.Name;
                mPartialGroups.Remove(menuName);

                RemoveOpenedDocument(doc);
            }
        }

        /// <summary>
        /// Reloads this document's content from the backup beside the section's file, or, when
        /// reset is set, from the shipped copy. The section's file, the parent link and the group
        /// name stay as they were.
        /// </summary>
        public void RestoreBackup(bool reset)
        {
            // Taken before the section is replaced, so the new one is relinked under the old group
            // name and keeps the old file.
            string groupName = CUIFile.MenuGroupName ?? "";
            string cuiFileName = CUIFile.CUIFileName;
            // The reset source is the same cached copy that CanBeReset checks; otherwise it is the
            // backup that CanBeRestored checks.
            string backupPath = reset
                                  ? MainWindow.UserDataCacheLangPath + System.IO.Path.GetFileName(cuiFileName)
                                  : System.IO.Path.ChangeExtension(cuiFileName, CustomizationSection.EXTENSION_BACKUP);
            // Taken from the old section, so the loop below reopens the partials that the replaced
            // content referred to.
            var partialFiles = CUIFile.PartialCuiFiles;
            CustomizationSection restoredCUI = null;

            try
            {
                // Loaded before the old content is unhooked, so a file that cannot be read leaves
                // the document as it was.
                restoredCUI = new CustomizationSection(backupPath);
                if (MainWindow.Instance != null)
                {
                    CUIFile.MenuGroup.ShortcutKeyChanged -= MainWindow.Instance.ShortcutKeyListControl.updateItem;
                    CUIFile.MenuGroup.MenuGroupNameChanged -= updateMenuGroupName;
                    CUIFile.MenuGroup.DoubleClickDxfNameChanged -= DoubleClickActionsTVItem.DxfNameChanged;
                }

                // The parent link is read from the old section before the swap, since the loaded
                // section does not carry it.
                CustomizationSection parentCUI = CUIFile.ParentCUI;
                CUIFile = restoredCUI;
                // The loaded content keeps the section's own file, so later saves go back to the
                // user file and not to the source.
                CUIFile.CUIFileName = cuiFileName;
                CUIFile.updateParentCUI(parentCUI, groupName);

                if (MainWindow.Instance != null)
                {
                    CUIFile.MenuGroup.ShortcutKeyChanged += MainWindow.Instance.ShortcutKeyListControl.updateItem;
                    CUIFile.MenuGroup.MenuGroupNameChanged += updateMenuGroupName;
                    CUIFile.MenuGroup.DoubleClickDxfNameChanged += DoubleClickActionsTVItem.DxfNameChanged;
                }

                // A reset writes the shipped content to the user file straight away; a backup
                // restore relies on the modified marks set at the end and the next save.
                if (reset)
                {
                    CUIFile.SaveAs(cuiFileName);
                }

                // The match is exact string equality between each open partial's normalized
                // Filename and the entry as listed; unmatched entries are opened through
                // OpenFileForPartial, with its usual rejection alerts.
                foreach (string strPartial in partialFiles)
                {
                    bool found = false;
                    foreach (Document doc in PartialDocuments)
                    {
                        if (doc.Filename == strPartial)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        Document.OpenFileForPartial(strPartial, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // If the swap already happened, the exception came from a later step and its own
                // message is shown; otherwise loading failed, for example with a missing backup
                // file, and the formatted open error names backupPath.
                ShowAlert(CUIFile == restoredCUI ? ex.Message : string.Format(LocalResources.GetString("IDS_UnableToOpenCustomizationFile"), backupPath));
            }
            fireDocumentOpened(this);

            // Mark all file sections modified so they all get saved, once the content is restored
            if (CUIFile == restoredCUI)
                CUIFile.MarkAllPartsModified();
        }


        /// AutoLoad CUI* files when plugin is loaded.
        /// We try to load not only main cui files but also all partial files
        internal static void OpenAllCUIFiles()
        {
            OpenMainCUIFile();
            if (MainCuiDoc != null)
            {
                // Partial file names arrive lowercased; entries without an extension are skipped,
                // and a failure on one file is swallowed so the rest still load.
                ArrayList list = getPartialFiles(Document.MainCuiDoc);
                foreach (string file in list)
                {
                    try
                    {
                        string filename = file;
                        if (System.IO.Path.HasExtension(filename))
                        {
                            Document d = OpenFileForPartial(filename, false);
                            if (d != null)
                            {
                                // Each loaded partial is also handed to the main section, in
                                // addition to the partial table.
                                MainCuiDoc.CUIFile.addPartialCUIToHashtable(d.CUIFile);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Returns an empty list when there is no main document or no partial list, otherwise
        /// lowercased copies of the names in the section's order.
        /// </summary>
        private static ArrayList getPartialFiles(Document mainDoc)
        {
            ArrayList list = new ArrayList();
            if (mainDoc == null || mainDoc.CUIFile.PartialCuiFiles == null)
            {
                return list;
            }

            foreach (string file in mainDoc.CUIFile.PartialCuiFiles)
            {
                list.Add(file.ToLower());
            }
            return list;
        }

        /// <summary>
        /// Searches every registered document, main and partial alike, in Hashtable order, and
        /// returns the first match. An empty or null alias returns false with the out value null.
        /// </summary>
        public static bool isMarcoAliaExisted(string macroAlia, string macroId, out MenuMacro macroExisted)
        {
            macroExisted = null;
            if (string.IsNullOrEmpty(macroAlia))
            {
                return false;
            }


            foreach (Document doc in Documents)
            {
                if (doc?.CUIFile != null)
                {
                    MenuMacro macro = doc.CUIFile.findMenuMacroByMacroAlia(macroAlia, macroId);
                    if (macro!=null)
                    {
                        macroExisted = macro;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    } 
}
