/*
 * Walks a directory tree depth first and reports the files whose lower-cased path ends with one of
 * the EndsWith suffixes. Run starts at BaseDir. runDir handles a directory's own files before it
 * recurses into the subdirectories. getFiles raises OnNewFiles once per directory, and only when
 * that directory has at least one match. Errors while listing files or subdirectories are
 * swallowed, so an unreadable directory contributes nothing and the walk goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ThisApp
{
    class DirectoryIterator
    {
        public string BaseDir { get; private set; }
        public List<string> EndsWith { get; set; }

        public event NewFilesEvent OnNewFiles;

        public DirectoryIterator(string baseDir)
        {
            this.BaseDir = baseDir;
            this.EndsWith = new List<string>();
        }

        public void Run()
        {
            runDir(BaseDir);
        }

        /// <summary>
        /// A directory's files are reported before any of its subdirectories is visited. If listing
        /// the subdirectories throws, the whole subtree below dir is skipped.
        /// </summary>
        private void runDir(string dir)
        {
            getFiles(dir);
            try
            {
                string[] dirs = Directory.GetDirectories(dir);
                foreach (var s in dirs)
                {
                    runDir(s);
                }
            }
            catch
            {
            }
        }

        private bool isMatch(string filename)
        {
            // Only the path is lowered, and each suffix is compared as stored. For example,
            // C:\X\A.JPG becomes c:\x\a.jpg and matches .jpg.
            string lFilename = filename.ToLower();
            bool isMatch = false;
            foreach (var endsWith in EndsWith)
            {
                if (lFilename.EndsWith(endsWith))
                {
                    isMatch = true;
                    break;
                }
            }
            return isMatch;
        }

        private void getFiles(string dir)
        {
            List<string> files = new List<string>();
            try
            {
                string[] list = Directory.GetFiles(dir);
                foreach (var s in list)
                {
                    if (isMatch(s))
                        files.Add(s);
                }
                // Directories without matches raise nothing, and with no handler attached the
                // collected matches are dropped.
                if (OnNewFiles != null && files.Count > 0)
                {
                    OnNewFiles(this, files);
                }
            }
            catch
            {
            }
        }

        public delegate void NewFilesEvent(DirectoryIterator sender, List<String> files);
    }
}
