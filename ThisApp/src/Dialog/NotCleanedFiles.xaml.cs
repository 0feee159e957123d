/*
 * Shows a window that lists the paths it is given, wrapping each in an Item that keeps the full
 * path and its file-name part for display. The close button closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;

namespace ThisApp.Dialog
{
    /// <summary>
    /// Interaction logic for NotCleanedFiles.xaml
    /// </summary>
    public partial class NotCleanedFiles : System.Windows.Window
    {
        public NotCleanedFiles(List<string> files)
        {
            InitializeComponent();
            foreach (var file in files)
            {
                m_listBox.Items.Add(new Item(file));
            }
        }
        private void m_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public class Item
        {
            public Item(string path)
            {
                this.Filepath = path;
                // Path.GetFileName keeps the part after the last separator. For example,
                // C:\a\b.jpg gives b.jpg.
                this.Filename = Path.GetFileName(path);
                
            }

            public string Filename
            {
                get;
                set;
            }

            public string Filepath
            {
                get;
                set;
            }
        }
    }
}
