// Stand-in for the Loader control of the GuiUtils library, which is not part of this project.
using System.Windows;
using System.Windows.Controls;

namespace GuiUtils
{
    /// <summary>
    /// A busy sign, hidden until Start and hidden again by Stop.
    /// </summary>
    public class Loader : ProgressBar
    {
        public Loader()
        {
            Width = 60;
            Height = 12;
            Visibility = Visibility.Collapsed;
        }

        public void Start()
        {
            IsIndeterminate = true;
            Visibility = Visibility.Visible;
        }

        public void Stop()
        {
            IsIndeterminate = false;
            Visibility = Visibility.Collapsed;
        }
    }
}
