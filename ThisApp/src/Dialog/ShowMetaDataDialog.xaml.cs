/*
 * Dialog window that hands a filename to its m_showMetaData control on construction and closes on
 * click.
 */
using System.Windows;

namespace ThisApp.Dialog
{
	public partial class ShowMetaDataDialog : Window
	{
		public ShowMetaDataDialog(string filename)
		{
			InitializeComponent();

			m_showMetaData.Open(filename);
		}

		private void m_close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
