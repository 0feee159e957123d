// Stand-in for the AbFlexTrans translation library. A .lang file here is plain UTF-8 text: the
// culture name, the display name, then one "key=value" line an entry, with backslash, carriage
// return and line feed in values written as \\, \r and \n.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    public class LanguageInfo
    {
        readonly string m_displayName;

        public LanguageInfo(string languageCultureName, string displayName)
        {
            LanguageCultureName = languageCultureName;
            m_displayName = displayName;
            Entries = new Dictionary<string, string>();
        }

        public string LanguageCultureName { get; private set; }

        public Dictionary<string, string> Entries { get; private set; }

        /// <summary>
        /// null for a key the language does not hold.
        /// </summary>
        public string GetEntry(string key)
        {
            string value;
            return Entries.TryGetValue(key, out value) ? value : null;
        }

        public Dictionary<string, string> GetAllEntries()
        {
            return Entries;
        }

        public override string ToString()
        {
            return m_displayName;
        }
    }

    public static class AbFlexTrans
    {
        public static LanguageInfo LoadFromFile(string path)
        {
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            LanguageInfo info = new LanguageInfo(lines[0], lines[1]);
            foreach (string line in lines.Skip(2))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    info.Entries[line.Substring(0, separator)] = Regex.Replace(line.Substring(separator + 1), @"\\(.)",
                        match => match.Groups[1].Value == "r" ? "\r" : match.Groups[1].Value == "n" ? "\n" : match.Groups[1].Value);
                }
            }
            return info;
        }

        public static void WriteToFile(LanguageInfo info, string path)
        {
            List<string> lines = new List<string> { info.LanguageCultureName, info.ToString() };
            lines.AddRange(info.Entries.Select(entry => entry.Key + "=" + entry.Value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n")));
            File.WriteAllLines(path, lines, Encoding.UTF8);
        }
    }

    public class LanguageManager
    {
        readonly SettingsKeeper m_settings;

        LanguageManager(SettingsKeeper settings)
        {
            m_settings = settings;
        }

        public static LanguageManager Instance { get; private set; }

        public static void InitializeLanguageManager(SettingsKeeper settings)
        {
            Instance = new LanguageManager(settings);
        }

        /// <summary>
        /// The languages of the .lang files in the lang folder beside the program.
        /// </summary>
        public List<LanguageInfo> GetSupportedLanguages()
        {
            return Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang"), "*.lang").Select(AbFlexTrans.LoadFromFile).ToList();
        }
    }
}
