/*
 * Tests the program's shared parts: the folder iterator's per-folder reports, switching the
 * language, merging built-in texts into lang files, and the round trip of file types through saved
 * settings. Tests that touch the file system work in fresh GUID-named temp folders, and the
 * settings test undoes its change in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbFlexTrans;
using Xunit;

// The language and settings are shared by the whole program, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThisApp.Tests
{
    public class ProgramTests
    {
        static string newFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Run is expected to have raised every OnNewFiles event by the time it returns, since the
        /// collected lists, one per event, are read right after.
        /// </summary>
        static List<List<string>> foldersFound(string dir, params string[] endsWith)
        {
            var found = new List<List<string>>();
            var iterator = new DirectoryIterator(dir);
            iterator.EndsWith.AddRange(endsWith);
            iterator.OnNewFiles += (sender, files) => found.Add(files);
            iterator.Run();
            return found;
        }

        [Fact]
        public void DirectoryIteratorReportsEachFolderWithMatchingFiles()
        {
            string root = newFolder();
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            Directory.CreateDirectory(Path.Combine(root, "none"));
            File.WriteAllText(Path.Combine(root, "a.jpg"), "");
            File.WriteAllText(Path.Combine(root, "b.txt"), "");
            File.WriteAllText(Path.Combine(root, "sub", "c.JPG"), "");
            File.WriteAllText(Path.Combine(root, "none", "d.txt"), "");

            var found = foldersFound(root, ".jpg");
            // Only root and sub hold a .jpg, so the folder none is not reported; c.JPG matching
            // .jpg shows that the match ignores case while the reported path keeps its spelling.
            Assert.Equal(2, found.Count);
            Assert.Equal(new[] { Path.Combine(root, "a.jpg") }, found[0]);
            Assert.Equal(new[] { Path.Combine(root, "sub", "c.JPG") }, found[1]);
            Assert.Empty(foldersFound(root, ".png"));
            // With no endings given no file matches, so nothing is reported.
            Assert.Empty(foldersFound(root));
        }

        [Fact]
        public void ChosenLanguageGivesItsTexts()
        {
            var languages = C.GetLanguages();
            // Sorting the culture names keeps the check independent of the order in which the lang
            // files are listed.
            Assert.Equal(new[] { "de", "en" }, languages.Select(l => l.LanguageCultureName).OrderBy(n => n));

            var german = languages.Single(l => l.LanguageCultureName == "de");
            C.Language = german;
            Assert.Equal("Suche", Language.Instance.MenuSearch);
            // The \r\n written in the lang file comes back as a real line break.
            Assert.Equal("Ohne META-Daten an einem\r\nanderen Ort speichern", Language.Instance.CopyPics);

            // Editing the same LanguageInfo and setting it again must show the new text, so the
            // reload takes its entries from the object that was set; keys left alone keep their
            // German texts.
            german.Entries["MenuSearch"] = "Finden";
            C.Language = german;
            Assert.Equal("Finden", Language.Instance.MenuSearch);
            Assert.Equal("Einstellungen", Language.Instance.MenuSettings);
        }

        [Fact]
        public void WriteLanguageFilesMergesBuiltInTexts()
        {
            // The lang files are read from the current folder and written two folders up.
            string root = newFolder();
            string current = Path.Combine(root, "bin", "Debug");
            Directory.CreateDirectory(Path.Combine(current, "lang"));
            Directory.CreateDirectory(Path.Combine(root, "lang"));
            foreach (var language in C.GetLanguages())
            {
                language.Entries["MenuSearch"] = "old";
                language.Entries["NoteImmutable"] = "kept";
                string name = language.LanguageCultureName == "en" ? "default.lang" : "de.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(language, Path.Combine(current, "lang", name));
            }
            C.Language = C.GetLanguages().Single(l => l.LanguageCultureName == "en");
            string before = Directory.GetCurrentDirectory();
            // The current directory is process-wide, so it is restored in finally even when
            // writing throws.
            Directory.SetCurrentDirectory(current);
            try
            {
                Language.Instance.WriteLanguageFiles();
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
            }

            LanguageInfo english = AbFlexTrans.AbFlexTrans.LoadFromFile(Path.Combine(root, "lang", "default.lang"));
            LanguageInfo german = AbFlexTrans.AbFlexTrans.LoadFromFile(Path.Combine(root, "lang", "de.lang"));
            // The built-in texts replace the stale MenuSearch in both languages, while
            // NoteImmutable keeps the value it had in the file.
            Assert.Equal("Search", english.GetEntry("MenuSearch"));
            Assert.Equal("Save images without\r\nMETA data at another place", english.GetEntry("CopyPics"));
            Assert.Equal("kept", english.GetEntry("NoteImmutable"));
            Assert.Equal("Suche", german.GetEntry("MenuSearch"));
            Assert.Equal("kept", german.GetEntry("NoteImmutable"));
        }

        [Fact]
        public void FileTypesAreSavedAndReadBack()
        {
            var settings = ModelSettings.Get();
            var added = new FileType(".PNG", false);
            settings.FileTypes.Add(added);
            settings.Save();
            // Reload drops the in-memory values, so the new ModelSettings below parses what Save
            // stored rather than cached state.
            C.S.Reload();
            try
            {
                var readBack = new ModelSettings().FileTypes;
                Assert.Equal(settings.FileTypes.Select(t => t.Identifier + t.Use), readBack.Select(t => t.Identifier + t.Use));
                // FileType lower-cases .PNG, so the read-back holds .png with its Use flag still
                // false.
                Assert.Contains(readBack, t => t.Identifier == ".png" && !t.Use);
            }
            finally
            {
                settings.FileTypes.Remove(added);
                settings.Save();
            }
        }
    }
}
