/*
 * Checks the shared wording manager: a numeric id gives the text of the current language, prefixed
 * with "[id]" when ids are switched on and the caller does not pass false. A language without
 * texts falls back to English, and an unknown id gives an empty string. xUnit creates and disposes
 * a fresh class instance per test, so Dispose resets the language after each one.
 */
using System;
using Plugin.Common;
using Plugin.Control;
using Plugin.Model;
using Xunit;

namespace TORVEZA.Tests
{
    /// <summary>
    /// CommonFunction.WordingInstace is shared: each test sets the language it needs and the state is
    /// put back to English without ids afterwards. Other tests that switch the language belong in
    /// this collection too, so they do not run at the same time.
    /// </summary>
    [Collection("Wording")]
    public class WordingTests : IDisposable
    {
        /// <summary>
        /// All tests go through this property, so they act on the same shared instance.
        /// </summary>
        private static WordingManagerInstance Wording => CommonFunction.WordingInstace;

        public void Dispose() => Wording.WordingChanged(LanguageEnum.English, false);

        /// <summary>
        /// Calling OnViewLoaded in the constructor makes the message box load its button texts
        /// without a view being shown.
        /// </summary>
        private class LoadedMessageBox : CustomMessageBoxViewModel
        {
            public LoadedMessageBox() => OnViewLoaded();
        }

        [Theory]
        [InlineData(LanguageEnum.Japanese, "キャンセル")]
        [InlineData(LanguageEnum.English, "Cancel")]
        [InlineData(LanguageEnum.French, "Annuler")]
        [InlineData(LanguageEnum.Italian, "Annulla")]
        [InlineData(LanguageEnum.Germany, "Abbrechen")]
        [InlineData(LanguageEnum.Spanish, "Cancelar")]
        [InlineData(LanguageEnum.Chinese, "取消")]
        [InlineData(LanguageEnum.Korean, "취소")]
        [InlineData(LanguageEnum.Taiwan, "取消")]
        public void LaterLookupsFollowTheLanguageSwitch(LanguageEnum language, string cancel)
        {
            // Switching to English first means every case changes language, so a language left
            // loaded by an earlier test cannot produce the result.
            Wording.WordingChanged(LanguageEnum.English, false);
            Wording.WordingChanged(language, false);

            Assert.Equal(cancel, Wording.GetWordingById(11140018));
        }

        [Fact]
        public void EveryEnumIdHasTextInEveryOfferedLanguage()
        {
            // RUS is left out because it has no texts of its own; the fallback test covers it.
            var offered = new[] { LanguageEnum.Chinese, LanguageEnum.English, LanguageEnum.French, LanguageEnum.Germany,
                LanguageEnum.Italian, LanguageEnum.Japanese, LanguageEnum.Korean, LanguageEnum.Spanish, LanguageEnum.Taiwan };
            foreach (var language in offered)
            {
                Wording.WordingChanged(language, false);
                // The foreach casts each value to int, so both enums' values are looked up as
                // plain ids.
                foreach (int id in Enum.GetValues(typeof(WordingIdEnum)))
                {
                    Assert.False(string.IsNullOrEmpty(Wording.GetWordingById(id)), language + " " + id);
                }
                foreach (int id in Enum.GetValues(typeof(WordID)))
                {
                    Assert.False(string.IsNullOrEmpty(Wording.GetWordingById(id)), language + " " + id);
                }
            }
        }

        [Fact]
        public void LanguageWithoutTextsFallsBackToEnglishAndUnknownIdGivesEmptyText()
        {
            // The true argument switches ids on, so the English fallback text shows the
            // "[11140018]" prefix.
            Wording.WordingChanged(LanguageEnum.RUS, true);

            Assert.Equal("[11140018]Cancel", Wording.GetWordingById(11140018));
            // A camera without an error keeps ErrorMessageID -1; reloading its message must not show an id.
            Assert.Equal(string.Empty, Wording.GetWordingById(-1));
        }

        [Fact]
        public void IdIsShownOnlyWithTheOptionAndNotWhereTheCallerPassesFalse()
        {
            Wording.WordingChanged(LanguageEnum.English, true);

            Assert.Equal("[11140001]OK", Wording.GetWordingById(11140001));
            // Passing false suppresses the prefix even while ids are on, and the message box's OK
            // and Cancel texts below are read this way.
            Assert.Equal("OK", Wording.GetWordingById(11140001, false));
            var box = new LoadedMessageBox();
            Assert.Equal("OK", box.OKStr);
            Assert.Equal("Cancel", box.CancelStr);

            Wording.WordingChanged(LanguageEnum.English, false);

            Assert.Equal("OK", Wording.GetWordingById(11140001));
        }

        [Fact]
        public void CustomWordsFollowTheLanguage()
        {
            Wording.WordingChanged(LanguageEnum.English, false);

            // GetCustomWords takes its own small numbers, separate from the wording ids, and also
            // follows the current language.
            Assert.Equal("Computer", Wording.GetCustomWords(1));
            Assert.Equal("Windows authentication (current user)", Wording.GetCustomWords(7));

            Wording.WordingChanged(LanguageEnum.Japanese, false);

            Assert.Equal("ドメイン", Wording.GetCustomWords(3));
        }
    }
}
