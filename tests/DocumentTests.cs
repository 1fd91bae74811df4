// Tests of the open-document bookkeeping (Document) that runs without the main window.
using System;
using System.IO;
using EvnoTec.ZaldeLix.Customization;
using Xunit;
using CoreApplication = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace ObbeVo.Tests
{
    /// <summary>
    /// Document.CloseAll and Commands.IsInCUICommand are static, so these tests must not run
    /// alongside the other classes of the collection.
    /// </summary>
    [Collection("static state")]
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder, which is
        /// removed again in Dispose.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "ObbeVo.DocumentTests." + Guid.NewGuid().ToString("N"));

        public DocumentTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            // Dispose clears the flag and closes every open document, so the next test starts with
            // no documents. It then deletes the folder together with any files and backups in it.
            Commands.IsInCUICommand = false;
            Document.CloseAll();
            Directory.Delete(mDir, true);
        }

        private string SavedFile(string name)
        {
            string file = Path.Combine(mDir, name);
            // Writes an empty section, so the Document opened afterwards finds a file that exists.
            new CustomizationSection(file).Save();
            return file;
        }

        private static Document OpenedInCuiCommand(string file, bool readOnly = false)
        {
            // The flag is up only while the constructor runs, and it is cleared in finally even if
            // the constructor throws. Save is called later with the flag off, so the backup
            // behaviour in the tests below shows that the document remembers how it was opened.
            Commands.IsInCUICommand = true;
            try
            {
                return new Document(file, readOnly);
            }
            finally
            {
                Commands.IsInCUICommand = false;
            }
        }

        [Fact]
        public void Save_WritesTheSectionToItsFileWithoutBackup()
        {
            string file = SavedFile("Main.cuix");
            Document doc = new Document(file);
            // Adding a macro marks the document modified. After Save the flag clears, the macro is
            // in the file, and an ordinary document writes no backup.
            MenuMacro macro = doc.CUIFile.CreateNewMenuMacro();
            Assert.True(doc.IsModified);

            Assert.True(doc.Save());

            Assert.False(doc.IsModified);
            Assert.NotNull(new CustomizationSection(file).getMenuMacro(macro.ElementID));
            Assert.False(File.Exists(Path.ChangeExtension(file, CustomizationSection.EXTENSION_BACKUP)));
        }

        [Fact]
        public void Save_OfADocumentOpenedInTheCuiCommand_BacksUpTheFileOnlyTheFirstTime()
        {
            string file = SavedFile("Main.cuix");
            string original = File.ReadAllText(file);
            string backup = Path.ChangeExtension(file, CustomizationSection.EXTENSION_BACKUP);
            Document doc = OpenedInCuiCommand(file);

            doc.CUIFile.CreateNewMenuMacro();
            Assert.True(doc.Save());
            // The first Save copies the file as it was before writing. After the second Save the
            // backup still holds that first content, while the file itself has changed.
            Assert.Equal(original, File.ReadAllText(backup));

            doc.CUIFile.CreateNewMenuMacro();
            Assert.True(doc.Save());
            Assert.Equal(original, File.ReadAllText(backup));
            Assert.NotEqual(original, File.ReadAllText(file));
        }

        [Fact]
        public void Save_WithoutAFileName_Fails()
        {
            // A null name makes a new, unnamed document, and Save returns false for it.
            Document doc = new Document(null);

            Assert.True(doc.IsNewFile);
            Assert.False(doc.Save());
        }

        [Fact]
        public void CanBeRestored_OnceABackupExists_UnlessReadOnly()
        {
            string file = SavedFile("Main.cuix");
            Document doc = OpenedInCuiCommand(file);
            // No backup exists before the first Save, so nothing can be restored. A read-only open
            // of the same file cannot restore even though the backup is there.
            Assert.False(doc.CanBeRestored);

            doc.Save();

            Assert.True(doc.CanBeRestored);
            Assert.False(OpenedInCuiCommand(file, true).CanBeRestored);
        }

        // A partial listed by a bare name is opened from the support path, and saved and backed
        // up there, not in the working folder.
        [Fact]
        public void CanBeRestored_ForAFileFoundOnTheSupportPath()
        {
            SavedFile("DocumentTestsPart.cuix");
            object supportPath = CoreApplication.GetSystemVariable("SUPPORTPATH");
            CoreApplication.SetSystemVariable("SUPPORTPATH", mDir);
            // The section needs the host services to resolve a bare name on the support path. Both
            // settings are static and are reset in finally.
            CustomizationSection.HostServices = CustomizationHostServices.Instance();
            try
            {
                Document doc = OpenedInCuiCommand("DocumentTestsPart.cuix");
                doc.Save();

                Assert.True(doc.CanBeRestored);
            }
            finally
            {
                CustomizationSection.HostServices = null;
                CoreApplication.SetSystemVariable("SUPPORTPATH", supportPath);
            }
        }

        [Fact]
        public void Filename_IsLowerCaseWithTheOpcExtension()
        {
            // Worked case: a path ending in "Main.CUI" becomes the same path in lower case ending
            // in "main.cuix".
            Document doc = new Document(Path.Combine(mDir, "Main.CUI"));

            Assert.Equal(Path.Combine(mDir.ToLowerInvariant(), "main.cuix"), doc.Filename);
        }

        // A file opened from another format counts as modified, so it gets saved as OPC.
        [Fact]
        public void IsModified_ForAFileThatWasNotOpc()
        {
            Document migrated = new Document(Path.Combine(mDir, "Legacy.cui"));
            Document opc = new Document(Path.Combine(mDir, "Main.CUIX"));

            // The legacy file's section itself is unchanged, yet the document counts as modified.
            // An upper-case ".CUIX" still counts as OPC.
            Assert.False(migrated.CUIFile.IsModified);
            Assert.True(migrated.IsModified);
            Assert.False(opc.IsModified);
        }

        [Fact]
        public void GetOrderedPartialCUIs_SkipsPartialFilesThatAreNotOpen()
        {
            Document main = new Document(SavedFile("Main.cuix"));
            // The partial file is only listed by name and no Document is open for it, so the
            // ordered list stays empty.
            main.CUIFile.PartialCuiFiles.Add(Path.Combine(mDir, "Part.cuix"));

            Assert.Empty(Document.getOrderedPartialCUIs(main));
        }
    }
}
