using Xunit;

namespace Common.Localization.Tests
{
    public class TranslatorExtensionTests
    {
        [Fact]
        public void ToFirstLetterUppercaseStringUppercasesOnlyTheFirstLetter()
        {
            Assert.Equal("Deutsch language", "deutsch language".ToFirstLetterUppercaseString());
            Assert.Equal(string.Empty, string.Empty.ToFirstLetterUppercaseString());
        }

        /// <summary>
        /// The product name depends on the test host, so the test checks only that the placeholder
        /// was replaced.
        /// </summary>
        [Fact]
        public void ReplaceAppNamePutsInTheProductName()
        {
            // Windows Forms reads the product name from the entry assembly, else (under Mono) from the caller's.
            Assert.Matches(@"^About [^<>]+\.$", "About <AppName>.".ReplaceAppName());
        }
    }
}
