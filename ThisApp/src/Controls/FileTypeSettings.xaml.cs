using System.Windows;
using System.Windows.Controls;

namespace ThisApp.Controls
{
    /// <summary>
    /// The file types searched, each ticked on or off, and a box to add one.
    /// </summary>
    public partial class FileTypeSettings : UserControl
    {
        public FileTypeSettings()
        {
            InitializeComponent();
        }

        public void Load()
        {
            m_fileTypes.ItemsSource = ModelSettings.Get().FileTypes;
        }

        public void Save()
        {
            ModelSettings.Get().Save();
        }

        /// <summary>
        /// "png" and ".PNG" both add ".png"; an empty box adds nothing.
        /// </summary>
        private void m_add_Click(object sender, RoutedEventArgs e)
        {
            string type = m_newType.Text.Trim();
            if (type.Length == 0)
                return;
            ModelSettings.Get().FileTypes.Add(new FileType(type.StartsWith(".") ? type : "." + type, true));
            m_newType.Text = string.Empty;
        }
    }
}
