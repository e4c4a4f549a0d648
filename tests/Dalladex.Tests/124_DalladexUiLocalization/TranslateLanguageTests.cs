/*
 * Stores a Dutch text in a temporary translation folder and starts the controller in Dutch.
 * Translate then looks up the current language's text before putting the values into its markers.
 */
using System;
using Dalladex.Tests.Translation;
using Dalladex.Translation;
using Dalladex.UiLocalization;
using Xunit;

namespace Dalladex.Tests.UiLocalization
{
    [Collection("Program data folder")]
    public class TranslateLanguageTests
    {
        [Fact]
        public void TranslateGivesTheCurrentLanguagesTextWithItsValues()
        {
            using (new TranslationFolder(true))
            {
                TranslationFolder.SetTranslation(TranslationController.ProductLanguages.Dutch, "Badge for <ST>", "Pas voor <ST>");
                TranslationController.Instance().Init(TranslationController.ProductLanguages.Dutch);
                Assert.Equal("Pas voor Ada", "Badge for <ST>".Translate("Ada"));
            }
        }
    }
}
