using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ThisApp.Forms;

namespace ThisApp.Dialog
{
    /// <summary>
    /// Ticks which of the found files get cleaned (FileItem.Clean).
    /// </summary>
    public partial class CleanSeleectionDialog : Window
    {
        List<FileItem> m_files;

        public CleanSeleectionDialog(List<FileItem> files)
        {
            InitializeComponent();
            m_files = files;
            m_listBox.ItemsSource = files;
        }

        /// <summary>
        /// Ticks every file, or unticks them all when all are ticked already.
        /// </summary>
        private void m_selectAll_Click(object sender, MouseButtonEventArgs e)
        {
            bool clean = !m_files.All(file => file.Clean);
            foreach (var file in m_files)
            {
                file.Clean = clean;
            }
        }

        private void m_view_Click(object sender, MouseButtonEventArgs e)
        {
            var dialog = new ShowMetaDataDialog(((sender as FrameworkElement).DataContext as FileItem).FilePath);
            dialog.ShowDialog();
        }

        private void m_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
