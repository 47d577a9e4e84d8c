/*
 * Checks that CultureData builds a display name from either a code or a CultureInfo, and keeps an
 * unrecognised code as its own name with a null Culture.
 */
using System.Globalization;
using Common.Localization.DataModels;
using Xunit;

namespace Common.Localization.Tests
{
    public class CultureDataTests
    {
        [Fact]
        public void LanguageNameIsTheNativeNameWithItsFirstLetterUppercased()
        {
            CultureData fromCode = new CultureData("ru");
            CultureData fromCulture = new CultureData(new CultureInfo("fr"));

            // The expected value is the culture's native name with only its first letter raised,
            // as for "fr" below.
            Assert.Equal("Русский", fromCode.LanguageName);
            Assert.Equal("ru", fromCode.Culture.TwoLetterISOLanguageName);
            Assert.Equal("Français", fromCulture.LanguageName);
            Assert.Equal("fr", fromCulture.CultureCode);
        }

        [Fact]
        public void UnknownCodeKeepsTheCodeAsNameAndHasNoCulture()
        {
            CultureData cultureData = new CultureData("Klingon");

            Assert.Equal("Klingon", cultureData.LanguageName);
            Assert.Null(cultureData.Culture);
        }
    }
}
