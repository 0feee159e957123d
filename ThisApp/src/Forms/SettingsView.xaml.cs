/*
 * Settings panel that binds to the model returned by ModelSettings.Get(), fills the language box
 * and preselects the current language, loads file-type settings when shown and saves them when
 * removed, and starts an editor executable on click.
 */
namespace ThisApp.Forms
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SettingsView
    /// </summary>
    public partial class SettingsView : UserControl
    {
        ModelSettings m_modelView;

        public SettingsView()
        {
            m_modelView = ModelSettings.Get();

            InitializeComponent();
            m_version.Text = string.Format("Version: 2013 Build: {0}", C.VersionInfo);

            DataContext = m_modelView;

            foreach (var langInfo in C.GetLanguages())
            {
                m_langBox.Items.Add(langInfo);
                // Languages are matched by their ToString text, not by reference, so an equal
                // entry is still preselected.
                if(C.Language.ToString() == langInfo.ToString())
                {
                    m_langBox.SelectedItem = langInfo;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            m_fileTypeSettings.Load();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            m_fileTypeSettings.Save();
        }

        private void m_langBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The text check skips reassignment when nothing changed, such as the constructor's
            // own preselection.
            if(C.Language.ToString() != (m_langBox.SelectedItem as AbFlexTrans.LanguageInfo).ToString())
            { 
                C.Language = (m_langBox.SelectedItem as AbFlexTrans.LanguageInfo);
            }
        }

        private void link1_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The path is resolved from the application base directory, and start failures
                // show their message instead of propagating.
                System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "\\" + "AbFlexTransEditor.exe");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
