/*
 * Pairs a culture code with its resolved CultureInfo and a display name, built either from a code
 * string or from an existing culture.
 */
using System.Globalization;

namespace Common.Localization.DataModels
{
    public class CultureData
    {
        public CultureInfo Culture { get; }
        public string LanguageName { get; }
        public string CultureCode { get; }

        public CultureData(string cultureCode)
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

            // An unresolved code keeps Culture null and shows the raw code as its name; otherwise
            // the native name gets an uppercase first letter, e.g. "français" becomes "Français".
            LanguageName = Culture == null ? CultureCode : Culture.NativeName.ToFirstLetterUppercaseString();
        }

        public CultureData(CultureInfo culture)
        {
            // A null culture leaves all three properties null.
            if (culture == null) return;

            Culture = culture;
            CultureCode = Culture.TwoLetterISOLanguageName;
            LanguageName = Culture.NativeName.ToFirstLetterUppercaseString();
        }
    }
}
