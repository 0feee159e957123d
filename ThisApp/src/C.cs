using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AbFlexTrans;
using AbSettingsKeeper;

namespace ThisApp
{
    /// <summary>
    /// What the whole program shares: its version, settings, language and trace.
    /// </summary>
    static class C
    {
        static LanguageInfo s_language;

        public static string VersionInfo
        {
            get { return typeof(C).Assembly.GetName().Version.ToString(); }
        }

        public static Properties.Settings S
        {
            get { return Properties.Settings.Default; }
        }

        /// <summary>
        /// At start the language chosen last, else English. Setting it remembers the choice and
        /// reloads Language.Instance, so bound views show the new texts at once.
        /// </summary>
        public static LanguageInfo Language
        {
            get
            {
                if (s_language == null)
                {
                    List<LanguageInfo> languages = GetLanguages();
                    s_language = languages.FirstOrDefault(l => l.LanguageCultureName == S.Language)
                        ?? languages.FirstOrDefault(l => l.LanguageCultureName == "en");
                }
                return s_language;
            }
            set
            {
                s_language = value;
                S.Language = value.LanguageCultureName;
                S.Save();
                ThisApp.Language.Instance.Load();
            }
        }

        /// <summary>
        /// The languages of the lang files beside the program.
        /// </summary>
        public static List<LanguageInfo> GetLanguages()
        {
            if (LanguageManager.Instance == null)
            {
                LanguageManager.InitializeLanguageManager(new SettingsKeeper(Managers.ManagerType.Registry, S.AppName, true));
            }
            return LanguageManager.Instance.GetSupportedLanguages();
        }

        public static void log(string text)
        {
            Trace.WriteLine(text);
        }

        /// <summary>
        /// For an unexpected error: it is logged and its message shown.
        /// </summary>
        public static void ReportBug(Exception exception)
        {
            log(exception.ToString());
            System.Windows.MessageBox.Show(exception.Message, "Error");
        }
    }
}
