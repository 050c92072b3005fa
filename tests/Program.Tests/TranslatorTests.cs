/*
 * Checks phrase lookup against the shipped language files: the text follows CurrentLang,
 * placeholders are filled in, and an unknown ID falls back to its number.
 */
using Xunit;
using WelsaLia.Engine;
using WelsaLia.Translate;

namespace Program.Tests
{
    public class TranslatorTests : GameTest
    {
        [Fact]
        public void GivesTheTextOfTheCurrentLanguage()
        {
            Assert.Equal("Warning", Translator.PhraseFromID(14).Text);

            // The default language here is 1; the finally block restores it so later tests read
            // English.
            CurrentGame.Cfg.CurrentLang = 0;
            try
            {
                Assert.Equal("Попередження", Translator.PhraseFromID(14).Text);
            }
            finally
            {
                CurrentGame.Cfg.CurrentLang = 1;
            }
            // This runs after switching back, so the language 1 file is read again.
            Assert.Equal("Wood", Translator.PhraseFromID(1900001).Text);
        }

        [Fact]
        public void FormatsAPhraseWithArguments()
        {
            Assert.Equal("You bought 3 x Wood for 6.", Translator.PhraseFromID(42).Format(3, "Wood", 6));
        }

        [Fact]
        public void UnknownIDGivesItsNumber()
        {
            Assert.Equal("123456789", Translator.PhraseFromID(123456789).Text);
        }
    }
}
