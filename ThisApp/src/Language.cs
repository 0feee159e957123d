/*
 * Holds the program's interface text as public string properties, each tagged with a German text
 * and a default English text, and raises PropertyChanged so bound controls refresh. Load fills the
 * properties by reflection from the entries of C.Language, and any property with no entry gets its
 * attribute text instead, German when the culture name is "de". WriteLanguageFiles goes the other
 * way: it gathers every attribute text and merges it into the lang files. Both paths walk the
 * property-name list built when the instance is created, and both end by raising PropertyChanged
 * for every name. GetBuyLink and GetWebsite choose a settings value by the same German test.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using AbFlexTrans;
using ThisApp.Utils;

namespace ThisApp
{
    public class Language : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string VersionInfo()
        {
            return C.VersionInfo;
        }

        /// <summary>
        /// Backing field for Instance; each constructor call overwrites it, so the most recently
        /// built Language becomes the shared one.
        /// </summary>
        private static Language _instance = null;

        /// <summary>
        /// Creates an instance on first access; the constructor then stores itself, so later reads
        /// return that same object until another Language is constructed.
        /// </summary>
        public static Language Instance
        {
            get
            {
                if (_instance == null) _instance = new Language();
                return _instance;
            }
        }

        public LanguageInfo LanguageInfo()
        {
            return C.Language;
        }

        /// <summary>
        /// Compares the whole lowercased culture name, so "EN" matches but "en-US" does not,
        /// because "en-us" is not equal to "en".
        /// </summary>
        public bool IsEnglish()
        {
            return !String.IsNullOrEmpty(this.GetLanguageShortLettersLowercase()) && this.GetLanguageShortLettersLowercase() == "en";
        }

        /// <summary>
        /// Same rule as IsEnglish: "DE" gives true, while "de-DE" becomes "de-de" and gives false.
        /// This result decides which attribute text, buy link and website are used.
        /// </summary>
        public bool IsGerman()
        {
            return !String.IsNullOrEmpty(this.GetLanguageShortLettersLowercase()) && this.GetLanguageShortLettersLowercase() == "de";
        }

        /// <summary>
        /// Returns null rather than throwing when C.Language is null, which makes IsEnglish and
        /// IsGerman return false.
        /// </summary>
        public string GetLanguageShortLettersLowercase()
        {
            if (C.Language == null)
                return null;
            return C.Language.LanguageCultureName.ToLower();
        }

        /// <summary>
        /// Names of every public instance property, captured once per instance as a field
        /// initializer, so the list is ready before the constructor calls Load. It drives loading,
        /// notification and file writing, and a property's name is also its key in the language
        /// entries.
        /// </summary>
        string[] m_properties = typeof(Language).GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(item => item.Name).ToArray();

        /// <summary>
        /// Any exception from Load is swallowed, so construction still succeeds; the properties
        /// that were not reached stay null. For example, when C.Language is null, GetAllEntries
        /// throws at once and no property is set.
        /// </summary>
        public Language()
        {
            try
            {
                this.Load();
            }
            catch
            { }
            // Registers this object as the shared instance even when Load failed.
            _instance = this;
        }

        /// <summary>
        /// Checks for subscribers first, because invoking an event with no handlers attached would
        /// throw.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Raises one PropertyChanged per captured property name, so every binding re-reads its
        /// text after a bulk load.
        /// </summary>
        private void allPropertyChanged()
        {
            foreach (var item in m_properties)
            {
                NotifyPropertyChanged(item);
            }
        }

        /// <summary>
        /// Main loader. Unlike Load_alt, it does not check for null and catches nothing. A null
        /// C.Language or a failing setter propagates to the caller, and the notifications at the
        /// end are then skipped.
        /// </summary>
        public void Load()
        {
            Dictionary<string, string> entries = C.Language.GetAllEntries();
            PropertyInfo propertyInfo;
            foreach (String propertyName in m_properties)
            {
                // A name found in the entries is assigned even when its value is empty. Only a
                // missing key falls back to the attribute text.
                if (entries.ContainsKey(propertyName))
                {
                    propertyInfo = typeof(Language).GetProperty(propertyName);
                    propertyInfo.SetValue(this, entries[propertyName], null);
                }
                else ExecutePropertySetterViaReflection(propertyName);
            }
            // Runs only after every property has been processed, so listeners see one consistent
            // set of texts.
            allPropertyChanged();
        }

        /// <summary>
        /// Alternative loader. It handles only string properties that carry a DefaultValue or
        /// German attribute, and it reads entries one by one with GetEntry instead of taking the
        /// whole dictionary.
        /// </summary>
        public void Load_alt()
        {
            // Holds the name currently being processed, so the catch block below knows which
            // property failed.
            string propertyName = String.Empty;
            try
            {
                foreach (String itemName in m_properties)
                {
                    propertyName = itemName;
                    // Skips any property that is not a string before any attribute is read.
                    if (typeof(Language).GetProperty(propertyName).PropertyType != typeof(string))
                        continue;
                    object[] attributesDefault = typeof(Language).GetProperty(propertyName).GetCustomAttributes(typeof(DefaultValueAttribute), false);
                    object[] attributesGerman = typeof(Language).GetProperty(propertyName).GetCustomAttributes(typeof(Utils.GermanAttribute), false);
                    if (attributesDefault.Length != 0 || attributesGerman.Length != 0)
                    {
                        PropertyInfo propertyInfo = typeof(Language).GetProperty(propertyName);
                        string val = String.Empty;
                        // With no C.Language, val stays empty, and the empty check below then
                        // applies the attribute text.
                        if ( C.Language != null )
                            val = C.Language.GetEntry(propertyName);
                        // The entry is assigned first, even if it is empty, and only then replaced
                        // by the attribute text when empty.
                        propertyInfo.SetValue(this, val, null);
                        if (string.IsNullOrEmpty(val))
                            ExecutePropertySetterViaReflection(propertyName);
                        // Cleared after each handled property, so a name is kept only while its
                        // own step is running.
                        propertyName = String.Empty;
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException ends the loop, so properties after the failing one are
                // not visited, but the notifications below still run. Other exception types
                // propagate and skip them.
                C.log("The value Settings.DevelopmentPath might not be set correctly,");
                C.log(" or you have a string not defined in your default.lang file, or via an Attribute");
                C.log(ex.Message);
                C.log(ex.StackTrace);
                ExecutePropertySetterViaReflection(propertyName);
            }
            allPropertyChanged();
        }

        /// <summary>
        /// Picks a property's built-in text from its attributes. With culture "de", Cancel gets
        /// "Abbrechen"; with any other culture it gets "Cancel". A property that has only a
        /// DefaultValue gets no text in German mode, because valGer stays empty.
        /// </summary>
        private void ExecutePropertySetterViaReflection(string propertyName)
        {
            object[] attDefault = typeof( Language ).GetProperty( propertyName ).GetCustomAttributes( typeof( DefaultValueAttribute ), false );
            object[] attGerman = typeof( Language ).GetProperty( propertyName ).GetCustomAttributes( typeof( GermanAttribute ), false );
            string val = String.Empty;
            string valGer = String.Empty;
            if ( attDefault.Length == 1 )
            {
                DefaultValueAttribute defVal = (DefaultValueAttribute)attDefault[ 0 ];
                // The attribute value is cast to string, so every DefaultValue on this class must
                // hold a string.
                val = defVal != null ? (string)defVal.Value : String.Empty;
            }
            if ( attGerman.Length == 1 )
            {
                GermanAttribute germVal = (GermanAttribute)attGerman[0];
                valGer = germVal != null ? germVal.Value : val;
            }
            string result = IsGerman() ? valGer : val;
            // An empty choice leaves the property's current value untouched rather than setting it
            // to an empty string.
            if ( !string.IsNullOrEmpty( result ) )
            {
                C.log( String.Format( "PROPERTY {0} NOT SET! Replacing with DefaultValue {0}", result ) );
                typeof( Language ).GetProperty( propertyName ).SetValue( this, result, null );
            }
        }

        /// <summary>
        /// Rebuilds both language files from the attributes. Only string properties with a setter
        /// are handled; each one is first reloaded from C.Language, and an empty value is then
        /// filled with its English default. Any exception is logged and rethrown, so the change
        /// notification at the end runs only on success.
        /// </summary>
        public void WriteLanguageFiles()
        {
            try
            {
                Dictionary<string, string> englishAttributeEntries = new Dictionary<string, string>();
                Dictionary<string, string> germanAttributeEntries = new Dictionary<string, string>();
                foreach (String itemName in m_properties)
                {
                    if (typeof(Language).GetProperty(itemName).PropertyType != typeof(string) || !typeof(Language).GetProperty(itemName).CanWrite) // !typeof(Language).GetProperty(itemName).CanWrite means: this property is a function without a setter, dont even try to fucking change anything!
                        continue;
                    // Unlike Load, this reads each entry with GetEntry, so it throws if C.Language
                    // is null; the catch below logs and rethrows that error.
                    typeof(Language).GetProperty(itemName).SetValue(this, C.Language.GetEntry(itemName), null);
                    // Placed inside the loop, so the language manager is initialized again, with a
                    // registry-backed settings keeper, once for every property.
                    AbFlexTrans.LanguageManager.InitializeLanguageManager(new AbSettingsKeeper.SettingsKeeper(AbSettingsKeeper.Managers.ManagerType.Registry, C.S.AppName, true));
                    AbFlexTrans.LanguageManager.Instance.GetSupportedLanguages();
                    string val = (string)(typeof(Language).GetProperty(itemName).GetValue(this, null));
                    object[] attributesDefault = typeof(Language).GetProperty(itemName).GetCustomAttributes(typeof(DefaultValueAttribute), false);
                    object[] attributesGerman = typeof(Language).GetProperty(itemName).GetCustomAttributes(typeof(GermanAttribute), false);
                    string defVal = null;
                    if (attributesDefault.Length == 1)
                    {
                        DefaultValueAttribute defValue = (DefaultValueAttribute)attributesDefault[0];
                        defVal = (string)defValue.Value;
                        // Fills an empty property only from DefaultValue, never from the German
                        // text, whatever the current language is.
                        if (String.IsNullOrEmpty(val))
                        {
                            C.log(String.Format("PROPERTY {0} NOT SET! Replacing with DefaultValue ", defVal));
                            typeof(Language).GetProperty(itemName).SetValue(this, defVal, null);
                        }
                        // The English file gets the attribute text, not the value loaded from
                        // C.Language. Add would throw on a repeated key, but property names are
                        // unique within the type.
                        englishAttributeEntries.Add(itemName, defVal);
                    }
                    if (attributesGerman.Length == 1)
                    {
                        germanAttributeEntries.Add(itemName, ((GermanAttribute)attributesGerman[0]).Value);
                    }
                }
                // Both collections are complete at this point. The files are written once, after
                // the loop.
                this.writeAttributeValuesToLangFiles(englishAttributeEntries, germanAttributeEntries);
            }
            catch (Exception ex)
            {
                C.log(ex.Message);
                throw;
            }
            this.allPropertyChanged();
        }

        /* LANGUAGE FILE FUNCTIONS */

        private void writeAttributeValuesToLangFiles(Dictionary<string, string> EnglishAttributeEntries, Dictionary<string, string> GermanAttributeEntries)
        {
            // Each file is read from the "lang" folder under the current directory and written to
            // "../../lang", a path resolved two levels above that directory. If the source file is
            // missing, nothing is written for that language. Path.Combine gets one already joined
            // string here, so it returns that string as is.
            if (EnglishAttributeEntries.Count > 0)
            {
                string defaultLanguagePath = Path.Combine(Directory.GetCurrentDirectory() + "\\lang\\default.lang");
                if (System.IO.File.Exists(defaultLanguagePath))
                {
                    LanguageInfo languageInfo = AbFlexTrans.AbFlexTrans.LoadFromFile(defaultLanguagePath);
                    foreach (KeyValuePair<string, string> entry in EnglishAttributeEntries)
                    {
                        // Keys ending in "immutable" or "nochange" (any case) are set only when
                        // the file has no non-empty value, so text already in the file survives.
                        // All other keys are overwritten with the built-in text.
                        if ( entry.Key.ToLower().EndsWith( "immutable" ) || entry.Key.ToLower().EndsWith( "nochange" ) )
                        {
                            string enLangEntryVal = languageInfo.GetEntry( entry.Key );
                            if ( string.IsNullOrEmpty( enLangEntryVal ) )
                            {
                                languageInfo.Entries[ entry.Key ] = entry.Value;
                            }
                        }
                        else
                        {
                            languageInfo.Entries[entry.Key] = entry.Value;
                        }
                    }
                    string defPath = @"../../lang/default.lang";
                    AbFlexTrans.AbFlexTrans.WriteToFile(languageInfo, defPath);
                }
            }

            // Same merge as the English file: keys ending in "immutable" or "nochange" fill only
            // an empty entry, and every other key is overwritten with its German attribute text.
            if (GermanAttributeEntries.Count > 0)
            {
                string germanLanguagePath = Path.Combine(Directory.GetCurrentDirectory() + "\\lang\\de.lang");
                if (System.IO.File.Exists(germanLanguagePath))
                {
                    LanguageInfo languageInfo = AbFlexTrans.AbFlexTrans.LoadFromFile(germanLanguagePath);
                    foreach (KeyValuePair<string, string> entry in GermanAttributeEntries)
                    {
                        if ( entry.Key.ToLower().EndsWith( "immutable" ) || entry.Key.ToLower().EndsWith( "nochange" ) )
                        {
                            string immutableValue = languageInfo.GetEntry( entry.Key );
                            if ( string.IsNullOrEmpty( immutableValue ) )
                            {
                                languageInfo.Entries[ entry.Key ] = entry.Value;
                            }
                        }
                        else
                        {
                            languageInfo.Entries[ entry.Key ] = entry.Value;
                        }
                    }
                    string gerPath = @"../../lang/de.lang";
                    AbFlexTrans.AbFlexTrans.WriteToFile(languageInfo, gerPath);
                }
            }
        }

        #region Attribute German and Default

        /* ################################################## 
         * DIALOGS
         * ##################################################*/

        #region Dialogs

        //1. Dialog - Cancel or Continue (Not Cleaned)

        [German("Diese Bilder werden bereits von einem anderen Programm verwendet:")]
        [DefaultValue("These images are already used by another program:")]
        public string ThisFilesInUse { get; set; }

        /// <summary>
        /// Each property below needs a German and a DefaultValue attribute, because
        /// ExecutePropertySetterViaReflection takes its fallback text from them and
        /// WriteLanguageFiles writes them to the files. The order of the two attributes does not
        /// matter, since each is looked up by type.
        /// </summary>
        [German("Bilder konnten nicht gereinigt werden.")]
        [DefaultValue("images could not be cleaned.")]
        public string NotCleaned { get; set; }

        [German("Ansehen?")]
        [DefaultValue("View?")]
        public string ViewNotCleaned { get; set; }

        [DefaultValue("They are already being used by another program.")]
        [German("Sie werden bereits von einem anderen Programm verwendet.")]
        public string FilesInUse { get; set; }

        [German("In Ihren Bildern sind Informationen versteckt, z. B. über Ihre Kamera, den Ort, an dem das Foto gemacht wurde und vieles mehr. AntiPhotoSpy kann diese sogenannten META-Daten beseitigen und so helfen, Ihre Privatsphäre zu schützen.")]
        [DefaultValue("There are information in your images, for example, about your camera, the location where the photo was made and much more. AntiPhotoSpy can remove these META data.")]
        public string FunctionInfo { get; set; }

        [German("META-Daten")]
        [DefaultValue("META-Data")]
        public string MetaData { get; set; }

        [German("META-Daten gefunden.")]
        [DefaultValue("META-Data found.")]
        public string MetaDataFound { get; set; }

        [German("Name")]
        [DefaultValue("Name")]
        public string Name { get; set; }

        [DefaultValue("Value")]
        [German("Wert")]
        public string Value { get; set; }

        [German("Ansehen?")]
        [DefaultValue("View?")]
        public string ViewMetaData { get; set; }

        [German("Webseite")]
        [DefaultValue("Website")]
        public string Website { get; set; }

        [German("Ja, ich will!")]
        [DefaultValue("Yes, I will!")]
        public string BuyForm_YesTitle { get; set; }

        [DefaultValue("No, thanks.")]
        [German("Nein, danke.")]
        public string BuyForm_NoTitle { get; set; }

        [German("Sie werden zur Kaufseite weitergeleitet, auf der Sie AntiPhotoSpy 2013 für EUR 10,- kaufen können.")]
        [DefaultValue("You will be redirected to the purchase page where you con buy AntiPhotoSpy 2013 for 10,-.")]
        public string BuyForm_Yes { get; set; }

        [DefaultValue("Do you want to buy a full version of AntiPhotoSpy 2013 for only 10,-?")]
        [German("Möchten Sie eine Vollversion von AntiPhotoSpy 2013 für EUR 10,- erwerben?")]
        public string BuyForm_Buy { get; set; }

        /// <summary>
        /// Contains a "{0}" placeholder for the number of days, so callers must format it and any
        /// translated entry must keep the placeholder.
        /// </summary>
        [German("Es verbleiben noch {0} Tage zum Testen.")]
        [DefaultValue("There still remain {0} days of testing.")]
        public string BuyForm_Days { get; set; }

        [German("Alles auswählen / Alles abwählen")]
        [DefaultValue("Select all / deselect all")]
        public string SelectAll { get; set; }

        [German("z.B.: .jpg")]
        [DefaultValue("e.g.: .jpg")]
        public string FileTypeSample { get; set; }

        [DefaultValue("more...")]
        [German("mehr...")]
        public string More { get; set; }

        [German("Suche starten")]
        [DefaultValue("Start search")]
        public string StartSearch { get; set; }

        [DefaultValue("Scanned files")]
        [German("Durchsuchte Dateien:")]
        public string SearchedFiles { get; set; }

        [German("Allgemein:")]
        [DefaultValue("General:")]
        public string General { get; set; }

        [German("Neue Suche starten")]
        [DefaultValue("Start a new search")]
        public string RenewCleaner { get; set; }

        [DefaultValue("Clean up photos")]
        [German("Bilder bereinigen")]
        public string CleanupPics { get; set; }

        /// <summary>
        /// The embedded "\r\n" splits this text over two lines, and the line break is written to
        /// the lang files as part of the value.
        /// </summary>
        [DefaultValue("Save images without\r\nMETA data at another place")]
        [German("Ohne META-Daten an einem\r\nanderen Ort speichern")]
        public string CopyPics { get; set; }

        [DefaultValue("Done")]
        [German("Reinigung ist abgeschlossen")]
        public string Done { get; set; }

        [German("Abbrechen")]
        [DefaultValue("Cancel")]
        public string Cancel { get; set; }

        [German("Datei wurde bereinigt.")]
        [DefaultValue("File has been cleaned.")]
        public string FileCleaned { get; set; }

        [DefaultValue("Would you like to remove the META data in the images, or would you like to create a 'META data free' version of the images in another directory?")]
        [German("Sollen die gefundenen META-Daten in den Bildern entfernt werden, oder möchten Sie eine META-Daten freie Version der Bilder in einem anderen Verzeichnis speichern?")]
        public string CopyOrChange { get; set; }

        [DefaultValue("Open the special folder with the Explorer.")]
        [German("Neue Bilder im Explorer öffnen.")]
        public string OpenInExplorer { get; set; }

        [German("Verzeichnis hinzufügen")]
        [DefaultValue("Add folder")]
        public string AddFolder { get; set; }

        [German("(Gesamte Festplatte)")]
        [DefaultValue("(Whole disk)")]
        public string WholeDisk { get; set; }

        [German("Erneut suchen")]
        [DefaultValue("Search again")]
        public string ReSearch { get; set; }

        [DefaultValue("Found images with META data:")]
        [German("Gefundene Bilder mit META-Daten:")]
        public string FoundPhotosWithMeta { get; set; }

        [German("Durchsuche:")]
        [DefaultValue("Browse:")]
        public string Browse { get; set; }

        [DefaultValue("File Type Settings")]
        [German("Dateitypeneinstellungen")]
        public string FileTypeSettings { get; set; }

        #endregion

        /* ################################################## 
         * WINDOW
         * ##################################################*/

        #region Window_Elements

        [German("1. Suchen von Bildern mit META-Daten")]
        [DefaultValue("1. Find pictures with META data")]
        public string CleanViewHeader1 { get; set; }

        [German("2. Bereinigung")]
        [DefaultValue("2. Cleanup")]
        public string CleanViewHeader2 { get; set; }

        [DefaultValue("3. Ready")]
        [German("3. Fertig")]
        public string CleanViewHeader3 { get; set; }

        [DefaultValue("Close")]
        [German("Schließen")]
        public string Close { get; set; }

        [DefaultValue("Please select on which disks you want to search for images:")]
        [German("Bitte wählen Sie aus, auf welchen Laufwerken Sie nach Bildern mit META-Daten suchen möchten.")]
        public string CleanSelectGrid { get; set; }

        [DefaultValue("Language:")]
        [German("Sprache:")]
        public string LanguageText { get; set; }

        [German("Nach welchen Dateiendungen soll gesucht werden?")]
        [DefaultValue("Which file extensions do you want to search?")]
        public string FileTypesInfo { get; set; }

        #endregion

        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string SettingsView_Title { get; set; }

        [DefaultValue("Photo-Cleaning")]
        [German("Foto-Reinigung")]
        public string CleanTitle { get; set; }

        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string SettingsTitle { get; set; }

        [DefaultValue("File Types")]
        [German("Dateitypen")]
        public string FileTypeTitle { get; set; }

        [DefaultValue("Add")]
        [German("Hinzufügen")]
        public string Add { get; set; }

        [German("Datei:")]
        [DefaultValue("File:")]
        public string File { get; set; }

        [DefaultValue("Select")]
        [German("Auswählen")]
        public string Select { get; set; }

        [DefaultValue("Remove META data")]
        [German("META-Daten entfernen")]
        public string DeleteMetadaten { get; set; }

        [DefaultValue("Cannot open file.")]
        [German("Konnte Datei nicht öffnen.")]
        public string CannotOpen { get; set; }

        /* ################################################## 
         * Menu
         * ##################################################*/

        [German("Suche")]
        [DefaultValue("Search")]
        public string MenuSearch { get; set; }

        [DefaultValue("Single clean")]
        [German("Einzelreinigung")]
        public string MenuSingleClean { get; set; }

        [German("Einzelreinigung")]
        [DefaultValue("Single cleaning")]
        public string SingleCleanTitle { get; set; }

        [German("Reinigungsauswahl")]
        [DefaultValue("Clean selection")]
        public string CleanSelection { get; set; }

        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string MenuSettings { get; set; }

        [German("Es ist kein Update notwendig. Sie besitzen bereits die aktuellste Version.")]
        [DefaultValue("No updates available.")]
        public string NoUpdates { get; set; }

        /// <summary>
        /// Returns the German buy link only when IsGerman is true and the other link for every
        /// other culture. Any exception from reading the settings yields an empty string instead of
        /// propagating.
        /// </summary>
        public string GetBuyLink()
        {
            try
            {
                if (IsGerman())
                    return Properties.Settings.Default.BuyLink_de;
                else
                    return Properties.Settings.Default.BuyLink_all;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Chooses the website by the same exact "de" test as GetBuyLink, so a culture name such as
        /// "de-DE" gets the English site. Any exception also yields an empty string.
        /// </summary>
        public string GetWebsite()
        {
            try
            {
                if (IsGerman())
                    return Properties.Settings.Default.AppWebSite_de;
                else
                    return Properties.Settings.Default.AppWebSite_en;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
