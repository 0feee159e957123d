using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ThisApp
{
    /// <summary>
    /// The settings the views work on: the file types searched. Get() gives the one instance.
    /// </summary>
    public class ModelSettings : ViewModelBase
    {
        static ModelSettings s_instance;

        public static ModelSettings Get()
        {
            if (s_instance == null)
                s_instance = new ModelSettings();
            return s_instance;
        }

        /// <summary>
        /// Reads the file types from the saved settings, where each is kept as "identifier|use",
        /// separated by ';'.
        /// </summary>
        internal ModelSettings()
        {
            FileTypes = new ObservableCollection<FileType>();
            foreach (var entry in C.S.FileTypes.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('|');
                FileTypes.Add(new FileType(parts[0], bool.Parse(parts[1])));
            }
        }

        public ObservableCollection<FileType> FileTypes { get; private set; }

        public void Save()
        {
            C.S.FileTypes = string.Join(";", FileTypes.Select(type => type.Identifier + "|" + type.Use));
            C.S.Save();
        }
    }

    /// <summary>
    /// A file type searched when Use is set. The identifier, an extension such as ".jpg", is kept
    /// lower-case, because the search matches lower-cased file names.
    /// </summary>
    public class FileType
    {
        public FileType(string identifier, bool use)
        {
            Identifier = identifier.ToLower();
            Use = use;
        }

        public string Identifier { get; private set; }

        public bool Use { get; set; }
    }
}
