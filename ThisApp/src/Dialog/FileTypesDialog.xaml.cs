using System;
using System.Windows;

namespace ThisApp.Dialog
{
    /// <summary>
    /// The file-type settings in a window of their own; what is changed is saved on closing.
    /// </summary>
    public partial class FileTypesDialog : Window
    {
        public FileTypesDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_fileTypeSettings.Load();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            m_fileTypeSettings.Save();
        }

        private void m_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
