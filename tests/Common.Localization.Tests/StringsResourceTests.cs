/*
 * Verifies that the assembly holding CultureData embeds a strings resource for each language name
 * in a fixed list.
 */
using System.Linq;
using Common.Localization.DataModels;
using Xunit;

namespace Common.Localization.Tests
{
    public class StringsResourceTests
    {
        [Fact]
        public void AssemblyEmbedsEveryStringsFileThatInitTranslationsNames()
        {
            string[] languages =
            {
                "Arabic", "Danish", "Dutch", "France", "German", "Hebrew", "Italy", "Japanese", "Korean",
                "Norwegian", "Portuguese", "Russian", "Spanish", "Swedish", "Thai", "Turkish", "Chinese",
                "Czech", "Klingonskii"
            };
            string[] resourceNames = typeof(CultureData).Assembly.GetManifestResourceNames();

            // Each name maps to a manifest resource name, so "Russian" becomes
            // "Common.Localization.Strings.Seldaza_Russian.strings"; only names not found are
            // kept.
            string[] missing = languages.Select(language => "Common.Localization.Strings.Seldaza_" + language + ".strings")
                .Where(name => !resourceNames.Contains(name)).ToArray();

            // A failure shows which resources are missing.
            Assert.Empty(missing);
        }
    }
}
