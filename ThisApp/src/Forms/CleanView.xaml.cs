/*
 * Lets the user pick drives and folders, scans them on a worker thread for files of the enabled
 * types that carry metadata, and then strips that metadata in place or from copies in a chosen
 * folder. The constructor fills m_diskList in the background with drive entries followed by one
 * AddFolder entry, and m_addFolder_Click keeps that entry last. m_startSearch_Click fills
 * m_filesWithMetaFiles, trying the NTFS device search first and falling back to slowWay's
 * directory walk. clean runs a per-file action over the checked results and gathers failures in
 * m_notCleanedList for the NotCleanedFiles dialog. Search and clean share m_thread, which Cancel
 * aborts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using System.Threading;
using System.Windows.Media.Animation;
using zNTFS;
using System.Windows.Threading;
using ImageMetaData;

namespace ThisApp.Forms
{
    /// <summary>
    /// Interaction logic for CleanView.xaml
    /// </summary>
    public partial class CleanView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the results of the last search; each search clears it first. The clean actions
        /// read each entry's Clean flag, and CleanSeleectionDialog is handed this same list object.
        /// </summary>
        List<FileItem> m_filesWithMetaFiles = new List<FileItem>();
        /// <summary>
        /// Running total of files examined across all drives and folders of one search, shown in
        /// m_searchedFilesCount. It is reset only in m_startSearch_Click.
        /// </summary>
        long m_filesCount;
        ModelSettings m_modelview = ModelSettings.Get();
        /// <summary>
        /// Holds whichever worker was started last, search or clean, so Cancel acts on that one.
        /// </summary>
        Thread m_thread;
        IImageMetaData m_helper = Imd.CreateInstance();
        public CleanView()
        {
            InitializeComponent();
            this.DataContext = m_modelview;
            // Drive enumeration runs on a pool thread, and every change to m_diskList is
            // marshalled to the UI thread through Dispatcher.Invoke.
            ThreadPool.QueueUserWorkItem((e) =>
            {
                foreach (var drive in DriveInfo.GetDrives())
                {
                    try
                    {
                        // Reading DriveFormat on a drive that is not ready throws, and the outer
                        // catch then skips that drive.
                        if (drive.DriveFormat != string.Empty)
                        {
                            this.Dispatcher.Invoke((ThreadStart)(() =>
                            {
                                try
                                {
                                    m_diskList.Items.Add(new DiskView(drive));
                                }
                                catch
                                {
                                }
                            }));
                        }
                    }
                    catch
                    {
                    }
                }
                // Added after the drive loop so that the AddFolder entry ends up last in the list.
                this.Dispatcher.Invoke((ThreadStart)(() =>
                    {
                        try
                        {
                            m_diskList.Items.Add(new AddFolder());
                        }
                        catch
                        {
                        }
                    }));
            });
        }

        /// <summary>
        /// Aborts the last started worker, if there is one. The search worker catches the abort and
        /// ends without touching the UI.
        /// </summary>
        public void Cancel()
        {
            if (m_thread != null)
            {
                try
                {
                    m_thread.Abort();
                }
                catch
                {
                }
            }
        }

        private void m_startSearch_Click(object sender, RoutedEventArgs e)
        {
            (this.FindResource("startSearch") as Storyboard).Begin(this);
            m_searchLoader.Start();
            m_currentDiskStackPanel.Visibility = System.Windows.Visibility.Visible;
            m_currentFileCount.Text = "0";
            m_searchedFilesCount.Text = "0";
            m_filesCount = 0;
            m_cleanSelection.Visibility = System.Windows.Visibility.Visible;
            m_seperator.Visibility = System.Windows.Visibility.Visible;
            List<DriveInfo> disks = new List<DriveInfo>();
            List<string> folders = new List<string>();
            // The checked disks and folders are gathered on the UI thread before the worker
            // starts, so the worker never reads m_diskList.
            foreach (var s in m_diskList.Items)
            {
                
                if (s is DiskView)
                {
                    if ((s as DiskView).DoScan)
                        disks.Add((s as DiskView).Drive);
                }
                else if (s is Folder)
                {
                    if ((s as Folder).DoScan)
                        folders.Add((s as Folder).Path);
                }
            }
            m_thread = new Thread(delegate()
            {
                try
                {
                    // The previous search's results are dropped here, inside the worker, before
                    // any drive is scanned.
                    m_filesWithMetaFiles.Clear();
                    foreach (var drive in disks)
                    {

                        this.Dispatcher.Invoke((ThreadStart)(() =>
                            {
                                m_currentDisk.Text = drive.RootDirectory.FullName;
                            }));
                        // NTFS drives use the zNTFS device search; every other format goes
                        // straight to the directory walk.
                        if (drive.DriveFormat == "NTFS")
                        {
                            // These snapshots let the catch below undo a partial fast-path result.
                            // For example, with 10 found and 3 more added before a failure,
                            // RemoveRange(10, 3) brings the list back to 10 and m_filesCount is
                            // restored to match.
                            int found = m_filesWithMetaFiles.Count;
                            long searched = m_filesCount;
                            try
                            {
                                // The device name is the root path with its backslashes removed,
                                // so C:\ becomes C:.
                                using (IDevice device = NTFS.GetDevice(drive.RootDirectory.FullName.Replace("\\", "")))
                                {
                                    device.Load();
                                    List<string> endswith = new List<string>();
                                    foreach (var a in m_modelview.FileTypes)
                                    {
                                        if (a.Use)
                                        {
                                            endswith.Add(a.Identifier);
                                        }
                                    }
                                    // Only the identifiers of the enabled file types are passed;
                                    // the first array is empty.
                                    var files = device.Search(new string[] { }, endswith.ToArray());
                                    int i = 0;
                                    Int32 shownPercent = 0;
                                    foreach (var file in files)
                                    {
                                        if (m_helper.MetaDataCount(file.Name) > 0)
                                        {
                                            m_filesWithMetaFiles.Add(new FileItem(file.Name));
                                            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                                            {
                                                m_currentFileCount.Text = m_filesWithMetaFiles.Count.ToString();
                                            }));
                                        }
                                        i++;
                                        m_filesCount++;
                                        // Gives the whole percent of this drive's hits processed
                                        // so far. With 250 files and i = 3, (3 / 250) * 100 = 1.2,
                                        // so current is 1.
                                        Int32 current = (Int32)(((double)i / files.Count) * 100);
                                        // Posted without waiting. shownPercent is changed only
                                        // inside these UI callbacks, so the drive label is
                                        // rewritten only when the whole percent changes.
                                        this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                                        {
                                            m_searchedFilesCount.Text = m_filesCount.ToString();
                                            if (current != shownPercent)
                                            {
                                                shownPercent = current;
                                                m_currentDisk.Text = string.Format("{0} ({1}%)", drive.RootDirectory.FullName, shownPercent);
                                            }
                                        }));
                                    }
                                }
                            }
                            catch (ThreadAbortException)
                            {
                                // Catching the abort separately keeps it out of the generic catch,
                                // so an aborted scan never starts the fallback walk.
                                throw;
                            }
                            catch (Exception)
                            {
                                // Any failure on the fast path drops what it found so far and falls
                                // back to walking the drive's directories.
                                m_filesWithMetaFiles.RemoveRange(found, m_filesWithMetaFiles.Count - found);
                                m_filesCount = searched;
                                this.Dispatcher.Invoke((ThreadStart)(() =>
                                {
                                    m_currentDisk.Text = drive.RootDirectory.FullName;
                                }));
                                slowWay(drive.RootDirectory.FullName);
                            }

                        }
                        else
                        {
                            this.Dispatcher.Invoke((ThreadStart)(() =>
                                {
                                    m_currentDisk.Text = drive.RootDirectory.FullName;
                                }));
                            slowWay(drive.RootDirectory.FullName);
                        }
                    }
                    foreach (var folder in folders)
                    {
                        this.Dispatcher.Invoke((ThreadStart)(() =>
                        {
                            try
                            {
                                // The label shows the last path segment, so D:\Photos\Trip gives
                                // Trip; for a root such as D:\ the segment is empty.
                                m_currentDisk.Text = folder.Substring(folder.LastIndexOf('\\') + 1);
                            }
                            catch
                            {
                            }
                        }));
                        slowWay(folder);
                    }
                    // Reached only after every chosen drive and folder has finished without an
                    // uncaught exception.
                    this.Dispatcher.Invoke((ThreadStart)(() =>
                    {
                        m_searchLoader.Stop();
                        m_currentDiskStackPanel.Visibility = System.Windows.Visibility.Collapsed;

                        (this.FindResource("startScanGridIn") as Storyboard).Begin(this);
                    }));
                }
                catch(ThreadAbortException)
                {
                }
                catch (DriveNotFoundException ed)
                {
                    // A drive that disappears mid-scan shows its message, and then the main window
                    // replaces this view.
                    this.Dispatcher.Invoke((ThreadStart)(() =>
                    {
                        System.Windows.MessageBox.Show(ed.Message,"Error");
                        (System.Windows.Application.Current.MainWindow as MainWindow).RenewCleanView();
                    }));
                }
                catch (Exception ec)
                {
                    C.ReportBug(ec);
                }
            });
            m_thread.Start();
        }

        /// <summary>
        /// Walks dir with DirectoryIterator, using the enabled file types as suffixes, and keeps
        /// each matching file whose metadata count is above zero. It runs on the search worker.
        /// Each hit updates the found counter with a blocking Invoke, while the searched counter is
        /// posted with BeginInvoke.
        /// </summary>
        private void slowWay(string dir)
        {
            
            DirectoryIterator iterator = new DirectoryIterator(dir);
            foreach (var s in m_modelview.FileTypes)
            {
                if (s.Use)
                    iterator.EndsWith.Add(s.Identifier);
            }
            iterator.OnNewFiles += (DirectoryIterator obj, List<string> files) =>
                {
                    foreach (var path in files)
                    {
                        if (m_helper.MetaDataCount(path) > 0)
                        {
                            m_filesWithMetaFiles.Add(new FileItem(path));
                            this.Dispatcher.Invoke((ThreadStart)(() =>
                            {
                                m_currentFileCount.Text = m_filesWithMetaFiles.Count.ToString();
                            }));
                        }
                        m_filesCount++;
                        this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            m_searchedFilesCount.Text = m_filesCount.ToString();
                        }));
                    }
                    // After each directory's batch, the found counter is set once more with a
                    // blocking call.
                    this.Dispatcher.Invoke((ThreadStart)(() =>
                    {
                        m_currentFileCount.Text = m_filesWithMetaFiles.Count.ToString();
                    }));
                };
            iterator.Run(); 
        }
        private void m_settings_Click(object sender, MouseButtonEventArgs e)
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).ShowSettings();
        }

        private void m_reScan_Click(object sender, RoutedEventArgs e)
        {
            (this.FindResource("Rescan") as Storyboard).Begin(this);
        }

        private void m_filetypeSettings_Click(object sender, MouseButtonEventArgs e)
        {
            var dialog = new ThisApp.Dialog.FileTypesDialog();
            dialog.ShowDialog();
        }



        /// <summary>
        /// The dialog is modal, so the wait cursor stays until the dialog closes.
        /// </summary>
        private void m_cleanSelection_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            var dialog = new ThisApp.Dialog.CleanSeleectionDialog(m_filesWithMetaFiles);
            dialog.ShowDialog();
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        List<string> m_notCleanedList = new List<string>();

        private delegate void CleanDelegate(FileItem fileitem);

        /// <summary>
        /// Each file gets a second attempt. A path is listed as not cleaned when both attempts
        /// return false, or when an attempt throws.
        /// </summary>
        private void m_startClean_Click(object sender, RoutedEventArgs e)
        {
            m_notCleanedList.Clear();
            // The second RemoveMetaData call runs only when the first returns false.
            clean((item) => 
            {
                if (!m_helper.RemoveMetaData(item.FilePath))
                {
                    if (!m_helper.RemoveMetaData(item.FilePath))
                    {
                        m_notCleanedList.Add(item.FilePath);
                    }
                }
            });
            
        }

        /// <summary>
        /// Disables rescan and selection, then runs aDelegate on a new worker for each item with
        /// Clean set. An exception from aDelegate lists that path as not cleaned, and the loop
        /// moves on. Progress advances by one per checked item whether or not the item succeeded.
        /// When the loop ends, the not-cleaned summary is shown or hidden.
        /// </summary>
        private void clean(CleanDelegate aDelegate)
        {
            m_reScan.Opacity = 0.5;
            m_reScan.IsEnabled = false;
            m_cleanSelection.Opacity = 0.5;
            m_cleanSelection.IsEnabled = false;

            m_progressText.Text = "0%";
            m_progressBar.Value = 0;
            // The maximum is the number of checked items, counted on the UI thread before the
            // worker starts; with none checked it stays 0.
            m_progressBar.Maximum = 0;
            foreach (var item in m_filesWithMetaFiles)
            {
                if (item.Clean)
                {
                    m_progressBar.Maximum += 1;
                }
            }
            (this.FindResource("ProgressGridIn") as Storyboard).Begin(this);
            m_thread = new Thread(() =>
            {
                foreach (var item in m_filesWithMetaFiles)
                {
                    if (item.Clean)
                    {
                        try
                        {
                            aDelegate(item);
                        }
                        catch
                        {
                            m_notCleanedList.Add(item.FilePath);
                        }

                        this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            m_progressBar.Value += 1;
                            // For example, 3 of 8 done gives (3 / 8) * 100 = 37.5, shown as 37%.
                            m_progressText.Text = string.Format("{0}%", (int)((m_progressBar.Value / m_progressBar.Maximum) * 100));
                        }));
                    }
                }
                this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        if (m_notCleanedList.Count > 0)
                        {
                            m_notCleanedStackPanel.Visibility = System.Windows.Visibility.Visible;
                            m_notCleanedCount.Text = m_notCleanedList.Count.ToString();
                        }
                        else
                        {
                            m_notCleanedStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        m_cancelButton.Visibility = System.Windows.Visibility.Collapsed;
                        (this.FindResource("Ready") as Storyboard).Begin(this);
                        // m_folder is set only by the clean-to-folder action. Once a folder has
                        // been chosen, the link appears at the end of every later clean run in
                        // this view.
                        if (!string.IsNullOrWhiteSpace(m_folder))
                        {
                            m_openFolder.Visibility = System.Windows.Visibility.Visible;
                        }
                    }));
            });
            m_thread.Start();
        }

        string m_folder = string.Empty;
        /// <summary>
        /// Copies each checked file into the chosen folder and strips metadata from the copy; the
        /// original is not changed. A file whose copy fails or cannot be cleaned is listed as not
        /// cleaned.
        /// </summary>
        private void m_startCleanToFolder_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    m_folder = dialog.SelectedPath;
                    m_notCleanedList.Clear();
                    clean((item) =>
                    {
                        // The target is the chosen folder plus the file's name. On a clash, a
                        // number is put before the last dot until the name is free, so a.jpg
                        // becomes a(1).jpg, then a(2).jpg.
                        string pathtmp = string.Format("{0}\\{1}", m_folder, item.Filename);
                        if (File.Exists(pathtmp))
                        {
                            string path = string.Empty;
                            int index = pathtmp.LastIndexOf('.');
                            string pathWithoutExtension = pathtmp.Substring(0, index);
                            string extension = pathtmp.Substring(index);
                            index = 0;
                            do
                            {
                                index++;
                                path = string.Format("{0}({1}){2}", pathWithoutExtension, index, extension);
                            } while (File.Exists(path));
                            pathtmp = path;
                        }
                        // A failing copy throws on to clean(), which lists the file.
                        File.Copy(item.FilePath, pathtmp);
                        // The metadata is removed from the copy, but a failure is listed under the
                        // source path.
                        if (!m_helper.RemoveMetaData(pathtmp))
                        {
                            m_notCleanedList.Add(item.FilePath);
                        }
                    });
                }
            }
        }

        private void m_openFolder_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the folder through the shell; any failure is ignored.
                System.Diagnostics.Process.Start(m_folder);
            }
            catch
            { }
        }

        private void m_reset_Click(object sender, MouseButtonEventArgs e)
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).RenewCleanView();
        }

        private void m_addFolder_Click(object sender, MouseButtonEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Inserted before the final AddFolder entry so that entry stays last.
                    m_diskList.Items.Insert(m_diskList.Items.Count - 1, new Folder(dialog.SelectedPath));
                }
            }            
        }

        private void m_cancelButton_Click(object sender, RoutedEventArgs e)
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).RenewCleanView();
        }

        private void m_notCleanedLink_Click(object sender, MouseButtonEventArgs e)
        {
            // Passes the list itself; the dialog reads its paths once, in its constructor.
            var dialog = new ThisApp.Dialog.NotCleanedFiles(m_notCleanedList);
            dialog.ShowDialog();
        }
    }
}
