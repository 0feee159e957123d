using System.IO;

namespace ThisApp
{
    /// <summary>
    /// A drive in the search list, searched when DoScan is ticked.
    /// </summary>
    public class DiskView
    {
        public DiskView(DriveInfo drive)
        {
            Drive = drive;
        }

        public DriveInfo Drive { get; private set; }

        public bool DoScan { get; set; }
    }

    /// <summary>
    /// A folder the user added to the search list; ticked, since it was just added.
    /// </summary>
    public class Folder
    {
        public Folder(string path)
        {
            Path = path;
            DoScan = true;
        }

        public string Path { get; private set; }

        public bool DoScan { get; set; }
    }

    /// <summary>
    /// The "Add folder" entry, last in the search list.
    /// </summary>
    public class AddFolder
    {
    }
}
