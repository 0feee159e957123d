using System.Windows;

namespace ThisApp
{
    public partial class App : Application
    {
        /// <summary>
        /// The main window's texts come from Language.Instance, which loads the language chosen
        /// last.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
