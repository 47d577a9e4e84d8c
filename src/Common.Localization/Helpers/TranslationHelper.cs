/*
 * Holds the fixed list of supported translations, loads a translation's strings from resources
 * embedded in this assembly, and persists the chosen culture code in a file under the per-user
 * application data folder. Translator calls LoadCultureData and GetTranslation to pick a
 * translation, then InitTranslation to fill its Strings map. Strings files are parsed line by line
 * into pairs written as "key" = "value";. A separate routine compares text usages listed in a file
 * against strings files in the settings folder and writes out the keys each one lacks.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using Common.Localization.Converters;
using Common.Localization.DataModels;

namespace Common.Localization.Helpers
{
    internal class TranslationHelper
    {
        public TranslationHelper()
        {
            _resourcesAssembly = Assembly.GetExecutingAssembly();
            InitTranslations();
        }

        /// <summary>
        /// A new instance on each call, so comparisons go through IsEqualLanguage rather than
        /// reference equality.
        /// </summary>
        public CultureInfo DefaultCulture => new CultureInfo("en");

        /// <summary>
        /// Writes only the culture code as the whole file content; any I/O failure is swallowed, so
        /// a failed save just means the choice is not remembered.
        /// </summary>
        public void SaveCultureData(CultureData cultureData)
        {
            try
            {
                if (!Directory.Exists(_settingsDirectory))
                    Directory.CreateDirectory(_settingsDirectory);

                File.WriteAllText(_languagePath, cultureData.CultureCode);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns null when no file exists or it can't be read; an unknown code still yields a
        /// CultureData whose Culture is null, which GetTranslation then matches by code.
        /// </summary>
        public CultureData LoadCultureData()
        {
            CultureData cultureData = null;

            if (!File.Exists(_languagePath))
                return null;

            try
            {
                cultureData = new CultureData(File.ReadAllText(_languagePath));
            }
            catch
            {
                // ignored
            }

            return cultureData;
        }

        /// <summary>
        /// Registers the converter under the key that XAML StaticResource lookups and
        /// FindRequiredStrings use; the Contains check makes repeated calls do nothing. Needs
        /// Application.Current to exist.
        /// </summary>
        public void InitTranslateConverter()
        {
            if (!Application.Current.Resources.Contains(_converter))
                Application.Current.Resources.Add(_converter, new TranslateParameterConverter());
        }

        public bool IsDefault(CultureInfo culture)
        {
            return IsEqualLanguage(culture, DefaultCulture);
        }

        /// <summary>
        /// Compares three-letter ISO language names, so region is ignored: fr-CA matches fr. Two
        /// null cultures compare equal, while a single null never matches a real culture.
        /// </summary>
        public bool IsEqualLanguage(CultureInfo culture1, CultureInfo culture2)
        {
            return culture1?.ThreeLetterISOLanguageName == culture2?.ThreeLetterISOLanguageName;
        }

        public List<TranslationData> GetTranslations()
        {
            return _translations;
        }

        /// <summary>
        /// Resolved cultures match by language and the first list entry wins; unresolved ones match
        /// by exact code. A null argument searches for a null code, which no entry has, so the
        /// result is null.
        /// </summary>
        public TranslationData GetTranslation(CultureData cultureData)
        {
            return cultureData?.Culture != null
                ? _translations.FirstOrDefault(tr => IsEqualLanguage(tr.Culture, cultureData.Culture))
                : _translations.FirstOrDefault(tr => tr.CultureCode == cultureData?.CultureCode);
        }

        /// <summary>
        /// The default language has no strings file, so its map stays empty and lookups return the
        /// original text.
        /// </summary>
        public void InitTranslation(TranslationData translation)
        {
            if (IsDefault(translation.Culture)) return;
            translation.Strings = GetStringsDictionaryByFileName(translation.StringsFile);
        }

        /// <summary>
        /// Order matters for GetTranslation, which takes the first match. Two codes share one
        /// strings file, and the last entry also names a font resource; if its code does not
        /// resolve to a culture, it is found only by exact code.
        /// </summary>
        private void InitTranslations()
        {
            _translations = new List<TranslationData>()
            {
                new TranslationData("en", string.Empty),
                                    new TranslationData("ar", "Seldaza_Arabic.strings"),
                                    new TranslationData("da", "Seldaza_Danish.strings"),
                                    new TranslationData("nl", "Seldaza_Dutch.strings"),
                                    new TranslationData("fr", "Seldaza_France.strings"),
                                    new TranslationData("de", "Seldaza_German.strings"),
                                    new TranslationData("he", "Seldaza_Hebrew.strings"),
                                    new TranslationData("it", "Seldaza_Italy.strings"),
                                    new TranslationData("ja", "Seldaza_Japanese.strings"),
                                    new TranslationData("ko", "Seldaza_Korean.strings"),
                                    new TranslationData("nb", "Seldaza_Norwegian.strings"),
                                    new TranslationData("nn", "Seldaza_Norwegian.strings"),
                                    new TranslationData("pt", "Seldaza_Portuguese.strings"),
                                    new TranslationData("ru", "Seldaza_Russian.strings"),
                                    new TranslationData("es", "Seldaza_Spanish.strings"),
                                    new TranslationData("sv", "Seldaza_Swedish.strings"),
                                    new TranslationData("th", "Seldaza_Thai.strings"),
                                    new TranslationData("tr", "Seldaza_Turkish.strings"),
                                    new TranslationData("zh", "Seldaza_Chinese.strings"),
                                    new TranslationData("cs", "Seldaza_Czech.strings"),
                                    new TranslationData("Klingon", "Seldaza_Klingonskii.strings", "KlingonFont"),
            };
        }

        /// <summary>
        /// The resource name is the strings folder prefix plus the file name. A missing resource, a
        /// failure opening it, or a null stream each give an empty map rather than an error.
        /// </summary>
        private Dictionary<string, string> GetStringsDictionaryByFileName(string fileName)
        {
            Dictionary<string, string> stringsDict = new Dictionary<string, string>();
            string resourceName = _stringsFolderPath + fileName;

            if (!_resourcesAssembly.GetManifestResourceNames().Contains(resourceName))
                return stringsDict;

            Stream stream;
            try
            {
                stream = _resourcesAssembly.GetManifestResourceStream(resourceName);
            }
            catch (System.Exception)
            {
                return stringsDict;
            }

            if (stream == null)
                return stringsDict;

            using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
                stringsDict = GetStringsDictionary(streamReader);

            return stringsDict;
        }

        /// <summary>
        /// Static initializers run in textual order: this must stay above _languagePath, which
        /// combines it, or that combine would see null.
        /// </summary>
        private static readonly string _settingsDirectory =
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                Application.ResourceAssembly.GetName().Name);

        private static readonly string _languagePath = Path.Combine(_settingsDirectory, _languageFilename);
        private const string _languageFilename = "Language.dat";
        private const string _stringsFolderPath = "Common.Localization.Strings.";
        private const string _converter = "TranslateParameterConverter";
        private readonly Assembly _resourcesAssembly;
        private List<TranslationData> _translations;

        /// <summary>
        /// Reads every line; when a key repeats, the first value is kept. Each malformed line maps
        /// to an empty key with an empty value, so at most one such entry is stored.
        /// </summary>
        private static Dictionary<string, string> GetStringsDictionary(StreamReader streamReader)
        {
            Dictionary<string, string> stringDictionary = new Dictionary<string, string>();
            string line;

            while ((line = streamReader.ReadLine()) != null)
            {
                KeyValuePair<string, string> keyValuePair = GetStringsDictionaryItem(line);
                if (!stringDictionary.ContainsKey(keyValuePair.Key))
                    stringDictionary.Add(keyValuePair.Key, keyValuePair.Value);
            }

            return stringDictionary;
        }

        /// <summary>
        /// Trims semicolons at both ends and splits on '='; the first half of the pieces forms the
        /// key and the second half the value, each then trimmed of spaces and quotes. Example:
        /// "Open" = "Ouvrir"; gives key Open and value Ouvrir, while a=b=c=d gives key ab and value
        /// cd. An odd piece count, such as a line with no '=' or with two, returns an empty pair.
        /// </summary>
        private static KeyValuePair<string, string> GetStringsDictionaryItem(string line)
        {
            KeyValuePair<string, string> keyValue = new KeyValuePair<string, string>(string.Empty, string.Empty);

            string[] parts = line.Trim(';').Split('=');

            if (parts.Length == 0 || parts.Length % 2 != 0)
                return keyValue;

            StringBuilder keyBuilder = new StringBuilder();
            for (int counter = 0; counter < parts.Length / 2; counter++)
            {
                keyBuilder.Append(parts[counter]);
            }

            StringBuilder valueBuilder = new StringBuilder();
            for (int counter = parts.Length / 2; counter < parts.Length; counter++)
            {
                valueBuilder.Append(parts[counter]);
            }

            string key = keyBuilder.ToString().Trim().Trim('"');
            string value = valueBuilder.ToString().Trim().Trim('"');

            keyValue = new KeyValuePair<string, string>(key, value);

            return keyValue;
        }

        /// <summary>
        /// Builds, for each strings file in the settings folder, a list of used texts it lacks.
        /// Usages.txt must exist there; each line holds either a "text".Translate() call or a XAML
        /// binding through TranslateParameterConverter with ConverterParameter='text'.
        /// </summary>
        private static void FindRequiredStrings()
        {
            string usagesFile = Path.Combine(_settingsDirectory, "Usages.txt");
            string usagesCorruptedFile = Path.Combine(_settingsDirectory, "Usages-Corrupted.txt");
            string[] dictFiles = Directory.GetFiles(_settingsDirectory, "*.strings", SearchOption.TopDirectoryOnly);

            if (dictFiles.Length == 0 || !File.Exists(usagesFile)) return;


            List<string> usages = new List<string>();
            List<string> usagesCorrupted = new List<string>();

            foreach (string s in File.ReadAllLines(usagesFile))
            {
                if (string.IsNullOrEmpty(s))
                    continue;

                // Restores ampersands escaped in XAML so that extracted keys match the strings
                // files.
                string line = s.Replace("&amp;", "&");

                string startString;
                string endString;

                if (line.Contains("\"") && line.Contains("\".Translate()"))
                {
                    startString = "\"";
                    endString = "\".Translate()";
                }
                else if (line.Contains("\"{Binding Converter={StaticResource TranslateParameterConverter}, ConverterParameter='") &&
                         line.Contains("'}\""))
                {
                    startString = "\"{Binding Converter={StaticResource TranslateParameterConverter}, ConverterParameter='";
                    endString = "'}\"";
                }
                else
                {
                    // Lines matching neither form are collected and written to
                    // Usages-Corrupted.txt.
                    usagesCorrupted.Add(s);
                    continue;
                }

                // The text runs from just after the first start marker to the next end marker,
                // e.g. Title = "Save".Translate(); yields Save. An empty result counts as
                // corrupted.
                int startIndex = line.IndexOf(startString) + startString.Length;
                string usage = line.Substring(startIndex, line.IndexOf(endString, startIndex) - startIndex);

                if (string.IsNullOrEmpty(usage))
                {
                    usagesCorrupted.Add(s);
                    continue;
                }

                // Duplicates are skipped, keeping first-seen order.
                if (!usages.Contains(usage)) usages.Add(usage);
            }

            if (usagesCorrupted.Any())
                File.WriteAllLines(usagesCorruptedFile, usagesCorrupted);

            foreach (string dictFile in dictFiles)
            {
                Dictionary<string, string> stringsDict;

                using (StreamReader streamReader = File.OpenText(dictFile))
                    stringsDict = GetStringsDictionary(streamReader);

                List<string> requiredStrings = usages.Where(usage => !stringsDict.ContainsKey(usage)).ToList();

                // Missing keys go to <name>-Required.strings beside the source, each written as
                // "text" = "text"; so the file uses the same format the parser reads and can be
                // translated in place.
                if (requiredStrings.Any())
                    File.WriteAllLines(Path.Combine(Path.GetDirectoryName(dictFile),
                                           Path.GetFileNameWithoutExtension(dictFile) + "-Required" +
                                           Path.GetExtension(dictFile))
                                       , requiredStrings.Select(str => string.Format("\"{0}\" = \"{1}\";", str, str)));
            }
        }
    }
}
