/*
 * Shows the metadata tags of one file as a name and value list; when opening the file throws, the
 * list is hidden and a cannot-open note is shown instead.
 */
using System.Windows;
using System.Windows.Controls;
using ImageMetaData;

namespace ThisApp.Controls
{
    /// <summary>
    /// Lists a file's metadata as names and values.
    /// </summary>
    public partial class ShowMetaData : UserControl
    {
        public ShowMetaData()
        {
            InitializeComponent();
        }

        public void Open(string filename)
        {
            try
            {
                m_list.ItemsSource = Imd.CreateInstance().Open(filename).Tags;
            }
            catch
            {
                m_list.Visibility = Visibility.Collapsed;
                m_cannotOpen.Visibility = Visibility.Visible;
            }
        }
    }
}
