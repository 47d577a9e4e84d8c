/*
 * Lazily created singleton that, on first use, picks the active translation and serves translated
 * text to the extension methods. The choice is the saved culture if a translation exists for it,
 * else the thread's current culture, else the default, and it stays fixed for the instance's life.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Localization.DataModels;
using Common.Localization.Helpers;

namespace Common.Localization
{
    public class Translator
    {
        private Translator()
        {
            _helper = new TranslationHelper();
            CultureData cultureDataLoaded = _helper.LoadCultureData();
            TranslationData translationLoaded = _helper.GetTranslation(cultureDataLoaded);

            // With no saved file and a de-DE system culture, the German entry is chosen.
            CultureData systemCultureData = new CultureData(Thread.CurrentThread.CurrentCulture);
            TranslationData translationSystem = _helper.GetTranslation(systemCultureData);

            _cultureData = translationLoaded != null
                ? cultureDataLoaded
                : translationSystem != null
                    ? systemCultureData
                    : new CultureData(_helper.DefaultCulture);

            _translation = _helper.GetTranslation(_cultureData);
            _helper.InitTranslation(_translation);
        }

        public static Translator Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only while no instance exists yet.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new Translator();
                    }
                }

                return _instance;
            }
        }

        public bool IsDefaultCulture => _helper.IsDefault(_cultureData.Culture);

        public string GetCurrentCultureCode()
        {
            return _cultureData.CultureCode;
        }

        public string GetCurrentFontResourceName()
        {
            return _translation.FontResourceName;
        }

        /// <summary>
        /// Writes the choice to disk only; the active translation is unchanged until Translator is
        /// constructed again, which the singleton does once per process.
        /// </summary>
        public void SaveCulture(CultureData cultureData)
        {
            _helper.SaveCultureData(cultureData);
        }

        /// <summary>
        /// A new CultureData per entry, built from its code, so display names follow the
        /// CultureData(string) rules.
        /// </summary>
        public IEnumerable<CultureData> GetCultureDataList()
        {
            return _helper.GetTranslations().Select(loc => new CultureData(loc.CultureCode));
        }

        public void InitTranslateConverter()
        {
            _helper.InitTranslateConverter();
        }

        /// <summary>
        /// Unknown text passes through unchanged. Literal backslash-n sequences become line breaks,
        /// and when the original equals its uppercase form the result is uppercased, e.g. OK stays
        /// all capitals even if its translation is lowercase.
        /// </summary>
        internal string GetTranslatedString(string original)
        {
            if (original == null) return null;

            string translated = _translation.Strings.ContainsKey(original) ? _translation.Strings[original] : original;
            translated = translated.Replace(@"\n", "\n");
            if (original.ToUpper() == original)
                translated = translated.ToUpper();

            return translated;
        }


        private static Translator _instance;
        private static readonly object _syncRoot = new object();
        private readonly TranslationHelper _helper;
        private CultureData _cultureData;
        private TranslationData _translation;
    }
}
