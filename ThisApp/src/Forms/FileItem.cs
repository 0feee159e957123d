/*
 * Holds a file path for data binding: setting Clean raises PropertyChanged so bound views refresh,
 * and Filename gives the text after the last backslash.
 */
using System.ComponentModel;

namespace ThisApp.Forms
{
	public class FileItem : INotifyPropertyChanged
	{
		private bool m_clean = true;
		public event PropertyChangedEventHandler PropertyChanged;

		public FileItem(string file)
		{
			FilePath = file;
		}

		public void InvokePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler temp = PropertyChanged;
			if (temp != null)
				temp(this, new PropertyChangedEventArgs(propertyName));
		}

		public bool Clean
		{
			get { return m_clean; }
			set
			{
				m_clean = value;
				InvokePropertyChanged("Clean");
			}
		}

		public string FilePath { get; set; }

		public string Filename
		{
			get
			{
				try
				{
					// With no backslash, LastIndexOf returns -1, so Substring(0) returns the whole
					// path; a null FilePath throws and the catch returns null.
					return FilePath.Substring(FilePath.LastIndexOf('\\') + 1);
				}
				catch
				{
					return FilePath;
				}
			}
		}
	}
}
