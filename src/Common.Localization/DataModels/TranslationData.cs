/*
 * Describes one available translation: its code, resolved culture, embedded strings resource name,
 * optional font resource name and the loaded key-to-text map.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Common.Localization.DataModels
{
    internal class TranslationData
    {
        public CultureInfo Culture { get; }
        public string StringsFile { get; }
        public string CultureCode { get; }
        public string FontResourceName { get; }
        /// <summary>
        /// Starts empty and is filled by TranslationHelper.InitTranslation; while empty, every
        /// lookup returns the original text.
        /// </summary>
        public Dictionary<string, string> Strings { get; set; }

        public TranslationData(string cultureCode, string stringsFile, string fontResourceName = "")
        {
            CultureCode = cultureCode;
            try
            {
                Culture = new CultureInfo(cultureCode);
            }
            catch (CultureNotFoundException)
            {
                Culture = null;
            }

            StringsFile = stringsFile;
            FontResourceName = fontResourceName;
            Strings = new Dictionary<string, string>();
        }
    }
}
