/*
 * String extension methods that route text through the Translator singleton, fill in the product
 * name placeholder, and capitalize a first letter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Common.Localization
{
    public static class TranslatorExtension
    {
        public static string Translate(this string original)
        {
            return Translator.Instance.GetTranslatedString(original);
        }

        public static IEnumerable<string> Translate(this IEnumerable<string> original)
        {
            // Under the default culture the sequence is returned as given; otherwise each item is
            // translated lazily as it is enumerated.
            return Translator.Instance.IsDefaultCulture ? original : original.Select(x => x.Translate());
        }

        public static string ReplaceAppName(this string translated)
        {
            // Replaces every <AppName> placeholder with the Windows Forms product name.
            return translated.Replace("<AppName>", Application.ProductName);
        }

        public static string ToFirstLetterUppercaseString(this string lowercase)
        {
            // Null and empty input are returned as is; only the first character is uppercased,
            // using the current culture.
            if (string.IsNullOrEmpty(lowercase)) return lowercase;
            string firstLetter = lowercase.Substring(0, 1);
            string otherLetters = lowercase.Substring(1, lowercase.Length - 1);
            return firstLetter.ToUpper() + otherLetters;
        }
    }
}
