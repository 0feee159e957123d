using System.ComponentModel;
using System.Windows;
using ThisApp.Forms;

namespace ThisApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stops the current search or clean and puts a new search page in its place.
        /// </summary>
        public void RenewCleanView()
        {
            (m_searchTab.Content as CleanView).Cancel();
            m_searchTab.Content = new CleanView();
        }

        public void ShowSettings()
        {
            m_settingsTab.IsSelected = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            (m_searchTab.Content as CleanView).Cancel();
        }
    }
}
