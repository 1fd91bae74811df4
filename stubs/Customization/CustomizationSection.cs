// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One customization file: its menu group with all the elements, the partial files it lists,
    /// and the loaded partial sections. The file is the stand-in's own XML (see GraphFile); a file
    /// that is not there gives an empty section whose menu group is named after the file.
    /// </summary>
    [Serializable]
    public partial class CustomizationSection : ElementBase
    {
        #region Fields
        private MenuGroup mMenuGroup;
        private PartialCuiFileCollection mPartialCuiFiles = new PartialCuiFileCollection();
        private CuiFile mCui = new CuiFile();
        [NonSerialized] private string mCUIFileName;
        [NonSerialized] private string mOriginalFileName;
        [NonSerialized] private bool mReadOnly;
        [NonSerialized] private bool mModified;
        [NonSerialized] private CustomizationSection mParentCUI;
        [NonSerialized] private List<CustomizationSection> mPartials;
        #endregion

        #region Constructors
        public CustomizationSection()
        {
            ((ElementBase)this).CustomizationSection = this;
            mMenuGroup = new MenuGroup(this, "");
        }

        public CustomizationSection(string fileName) : this(fileName, false, true)
        {
        }

        /// <summary>Reads the file; showMessageBox is kept for the host's signature.</summary>
        public CustomizationSection(string fileName, bool readOnly, bool showMessageBox)
        {
            ((ElementBase)this).CustomizationSection = this;
            if (!File.Exists(fileName) && HostServices != null)
                fileName = HostServices.FindFile(Path.GetFileName(fileName)) ?? fileName;
            mOriginalFileName = fileName;
            mCUIFileName = Path.ChangeExtension(fileName, EXTENSION_OPC);
            string source = File.Exists(fileName) ? fileName : (File.Exists(mCUIFileName) ? mCUIFileName : null);
            if (source != null)
            {
                bool parsing = IsParsing;
                IsParsing = true;
                try
                {
                    GraphFile.Read(source, this);
                }
                finally
                {
                    IsParsing = parsing;
                }
                mMenuGroup.CustomizationSection = this;
            }
            else
            {
                mMenuGroup = new MenuGroup(this, Path.GetFileNameWithoutExtension(fileName));
            }
            mReadOnly = readOnly;
        }
        #endregion

        #region Properties
        public static string EXTENSION_OPC
        {
            get { return ".cuix"; }
        }

        public static string EXTENSION_BACKUP
        {
            get { return ".bak"; }
        }

        /// <summary>The services the program that loads the editor hands to the customization library.</summary>
        public static IHostServices HostServices { get; set; }

        /// <summary>While set, collection changes raise no Modified events.</summary>
        public static bool IsParsing { get; set; }

        public MenuGroup MenuGroup
        {
            get { return mMenuGroup; }
        }

        public virtual string MenuGroupName
        {
            get { return mMenuGroup?.Name; }
            set { mMenuGroup.Name = value; }
        }

        /// <summary>The file the section is saved to.</summary>
        public string CUIFileName
        {
            get { return mCUIFileName; }
            set { mCUIFileName = value; }
        }

        public string FileName
        {
            get { return mCUIFileName; }
        }

        /// <summary>The file as it was opened, before the extension was changed.</summary>
        public string CUIOriginalFileName
        {
            get { return mOriginalFileName ?? mCUIFileName; }
        }

        public string CUIFileBaseName
        {
            get { return Path.GetFileNameWithoutExtension(mCUIFileName); }
        }

        public bool ReadOnly
        {
            get { return mReadOnly; }
            set { mReadOnly = value; }
        }

        public bool IsModified
        {
            get { return mModified; }
        }

        public CuiFile CUI
        {
            get { return mCui; }
        }

        /// <summary>The section whose partial list holds this one.</summary>
        public CustomizationSection ParentCUI
        {
            get { return mParentCUI; }
            set { mParentCUI = value; }
        }

        public PartialCuiFileCollection PartialCuiFiles
        {
            get { return mPartialCuiFiles; }
        }

        /// <summary>The loaded partial sections, found by their current group name.</summary>
        private List<CustomizationSection> Partials
        {
            get { return mPartials ?? (mPartials = new List<CustomizationSection>()); }
        }
        #endregion

        #region Modified state
        internal void MarkModified()
        {
            mModified = true;
        }

        public void MarkAllPartsModified()
        {
            mModified = true;
        }

        public void SetHeaderSectionIsModified()
        {
            mModified = true;
        }
        #endregion

        /// <summary>A file's properties are those of its menu group.</summary>
        public void FillPropertyBag(IPropertyBag bag)
        {
            mMenuGroup.FillPropertyBag(bag);
        }

        #region Saving
        public void Save()
        {
            Save(false);
        }

        /// <summary>Writes the file; with backup, the file as it was is first copied beside it.</summary>
        public void Save(bool backup)
        {
            if (mReadOnly)
                throw new FileSaveException(mCUIFileName);
            try
            {
                if (backup && File.Exists(mCUIFileName))
                    File.Copy(mCUIFileName, Path.ChangeExtension(mCUIFileName, EXTENSION_BACKUP), true);
                GraphFile.Write(this, mCUIFileName);
            }
            catch (Exception ex) when (!(ex is FileSaveException))
            {
                throw new FileSaveException(ex.Message);
            }
            mModified = false;
        }

        public void SaveAs(string fileName)
        {
            mCUIFileName = fileName;
            mOriginalFileName = fileName;
            Save(false);
        }
        #endregion

        #region Partial files
        /// <summary>Lists the partial's file and keeps it loaded under its group name.</summary>
        public void AddPartialMenu_NoWorkspaceMerge(CustomizationSection partial)
        {
            if (partial?.CUIFileName != null && !mPartialCuiFiles.Contains(partial.CUIFileName))
                mPartialCuiFiles.Add(partial.CUIFileName);
            addPartialCUIToHashtable(partial);
            mModified = true;
        }

        /// <summary>As AddPartialMenu_NoWorkspaceMerge, and merges the partial's workspaces into this file's.</summary>
        public void AddPartialMenu(CustomizationSection partial)
        {
            AddPartialMenu_NoWorkspaceMerge(partial);
            MergeWorkspacesOf(partial);
        }

        partial void MergeWorkspacesOf(CustomizationSection partial);

        public void addPartialCUIToHashtable(CustomizationSection partial)
        {
            if (partial?.MenuGroupName == null)
                return;
            Partials.Remove(getPartialCUI(partial.MenuGroupName));
            Partials.Add(partial);
            partial.ParentCUI = this;
        }

        public void RemovePartialMenu(CustomizationSection partial)
        {
            if (partial == null)
                return;
            RemovePartialMenu(partial.CUIFileName, partial.MenuGroupName);
        }

        /// <summary>Drops the file from the list and the group (a name or a section) from the loaded partials.</summary>
        public void RemovePartialMenu(string fileName, object menuGroup)
        {
            for (int i = mPartialCuiFiles.Count - 1; i >= 0; i--)
            {
                if (string.Equals(mPartialCuiFiles[i], fileName, StringComparison.OrdinalIgnoreCase))
                    mPartialCuiFiles.RemoveAt(i);
            }
            string groupName = (menuGroup as CustomizationSection)?.MenuGroupName ?? (menuGroup as MenuGroup)?.Name ?? menuGroup as string;
            CustomizationSection partial = getPartialCUI(groupName);
            if (partial != null)
            {
                Partials.Remove(partial);
                partial.ParentCUI = null;
            }
            mModified = true;
        }

        /// <summary>Puts a partial file's new name in place of its old one in the list.</summary>
        public void ReplacePartialMenuName(string newName, string oldName)
        {
            for (int i = 0; i < mPartialCuiFiles.Count; i++)
            {
                if (string.Equals(mPartialCuiFiles[i], oldName, StringComparison.OrdinalIgnoreCase))
                {
                    mPartialCuiFiles[i] = newName;
                    mModified = true;
                }
            }
        }

        public CustomizationSection getPartialCUI(string menuGroupName)
        {
            return menuGroupName == null ? null
                : Partials.Find(partial => string.Equals(partial.MenuGroupName, menuGroupName, StringComparison.OrdinalIgnoreCase));
        }

        public ICollection getPartialCUIs()
        {
            return new List<CustomizationSection>(Partials);
        }

        /// <summary>Links a reloaded section into its parent in place of the group it replaces.</summary>
        public void updateParentCUI(CustomizationSection parent, string groupName)
        {
            if (parent == null)
                return;
            parent.Partials.Remove(parent.getPartialCUI(groupName));
            parent.addPartialCUIToHashtable(this);
        }
        #endregion
    }

    /// <summary>The file names of a section's partial files; names are compared ignoring case.</summary>
    [Serializable]
    public class CuiFileCollectionBase : StringCollection
    {
        public new int IndexOf(string fileName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Equals(this[i], fileName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        public new bool Contains(string fileName)
        {
            return IndexOf(fileName) >= 0;
        }

        public new void Remove(string fileName)
        {
            int index = IndexOf(fileName);
            if (index >= 0)
                RemoveAt(index);
        }
    }

    [Serializable]
    public class PartialCuiFileCollection : CuiFileCollectionBase
    {
    }

    /// <summary>The package of a customization file: here, the names of the loose images it carries.</summary>
    [Serializable]
    public class CuiFile
    {
        private StringCollection mLooseImages = new StringCollection();

        public StringCollection LooseImages
        {
            get { return mLooseImages; }
        }

        /// <summary>Takes the image of the source section into this package if it is not there yet.</summary>
        public void addLooseImage(string imageId, CustomizationSection source)
        {
            if (string.IsNullOrEmpty(imageId) || mLooseImages.Contains(imageId))
                return;
            mLooseImages.Add(imageId);
        }
    }
}
