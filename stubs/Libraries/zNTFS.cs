// Stand-in for the zNTFS library. The real reader reads the NTFS file table off the raw device;
// this one walks the drive's folders instead, skipping those it cannot read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace zNTFS
{
    public interface IDevice : IDisposable
    {
        void Load();
        List<FileEntry> Search(string[] names, string[] endsWith);
    }

    public static class NTFS
    {
        /// <summary>
        /// name is a drive name such as "C:".
        /// </summary>
        public static IDevice GetDevice(string name)
        {
            return new Device(name + "\\");
        }
    }

    public class FileEntry
    {
        public FileEntry(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The file's full path.
        /// </summary>
        public string Name { get; private set; }
    }

    class Device : IDevice
    {
        readonly string m_root;
        readonly List<string> m_files = new List<string>();

        public Device(string root)
        {
            m_root = root;
        }

        public void Load()
        {
            m_files.Clear();
            load(m_root);
        }

        private void load(string dir)
        {
            try
            {
                m_files.AddRange(Directory.GetFiles(dir));
                foreach (var sub in Directory.GetDirectories(dir))
                {
                    load(sub);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The files whose lower-cased name ends with one of endsWith and, when names are given,
        /// contains one of them.
        /// </summary>
        public List<FileEntry> Search(string[] names, string[] endsWith)
        {
            return m_files.Where(path =>
            {
                string name = Path.GetFileName(path).ToLower();
                return endsWith.Any(name.EndsWith) && (names.Length == 0 || names.Any(n => name.Contains(n.ToLower())));
            }).Select(path => new FileEntry(path)).ToList();
        }

        public void Dispose()
        {
        }
    }
}
