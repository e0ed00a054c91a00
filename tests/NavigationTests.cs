/*
 * These tests drive a fresh Phone through text scripts, one command per line (tap, click, pick,
 * type, back, ok, cancel), then check the current page, the chat list lines and the stored
 * settings. Each test builds its own Phone, and AtChat gives the tests that need it a phone
 * already past the first-start pages. Settings are read through Phone.Setting after each step, so
 * the order of commands in a script decides what has been stored.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Zentetec.Tests
{
    public class NavigationTests
    {
        /// <summary>A first start through Intro, Terms and Language, with English chosen.</summary>
        internal static Phone AtChat()
        {
            var phone = new Phone();
            // The first pick on lp is not saved (see LanguageOkNeedsAChoice...), so only the
            // second pick, lp 1, sets the language before Ok.
            phone.Run("tap ellipse1\nclick Agree\npick lp 3\npick lp 1\nclick Ok");
            Assert.IsType<MainPage>(phone.Page);
            return phone;
        }

        /// <summary>
        /// Reads the message text of every DataNeeded in the chat list box, in display order, so
        /// tests can compare whole conversations.
        /// </summary>
        internal static List<string> Lines(object page) =>
            ((MainPage)page).lbo.Items.Cast<MainPage.DataNeeded>().Select(d => d.message).ToList();

        [Fact]
        public void StartShowsIntroWhoseTapOpensTermsWhileTheyAreNotApproved()
        {
            var phone = new Phone();
            Assert.IsType<Intro>(phone.Page);

            phone.Run("tap ellipse1");

            Assert.IsType<Terms>(phone.Page);
            // A first tap already stores SaveConvo as "0", before any message is sent.
            Assert.Equal("0", Phone.Setting("SaveConvo"));
        }

        [Fact]
        public void AFirstStartReachesTheChatInTheChosenLanguageAndTheNextStartGoesStraightThere()
        {
            var phone = new Phone();
            phone.Run("tap ellipse1\nclick Agree\npick lp 3\npick lp 7\nclick Ok");

            Assert.Equal(new[] { "こんにちは" }, Lines(phone.Page));
            Assert.Equal("approved", Phone.Setting("TermsApproved"));
            // The host is closed before a second Phone reuses the same Store, so the next start
            // sees only what the first one saved.
            phone.Host.Close();

            var again = new Phone(phone.Store);
            // With TermsApproved stored, the same tap skips Terms and Language and reaches the
            // chat greeting in the saved language.
            again.Run("tap ellipse1");
            Assert.Equal(new[] { "こんにちは" }, Lines(again.Page));
        }

        [Fact]
        public void TermsDisagreeStaysAndAgreeOpensLanguage()
        {
            var phone = new Phone();

            Assert.Contains("You cannot continue without agreeing to the terms and agreement.", phone.Run("tap ellipse1\nclick Disagree"));
            Assert.IsType<Terms>(phone.Page);
            phone.Run("click Agree");
            Assert.IsType<Language>(phone.Page);
        }

        [Fact]
        public void LanguageOkNeedsAChoiceAndThePickerSavesFromItsSecondPick()
        {
            var phone = new Phone();
            Assert.Contains("[MessageBox] : Please Select a Language.", phone.Run("tap ellipse1\nclick Agree\nclick Ok"));
            Assert.IsType<Language>(phone.Page);

            phone.Run("pick lp 3");
            // The first pick leaves languageValue unset; only the second pick, lp 5, writes both
            // the code and the name.
            Assert.Null(Phone.Setting("languageValue"));
            phone.Run("pick lp 5");

            Assert.Equal(new object[] { "th", "ภาษาไทย" }, new[] { Phone.Setting("languageValue"), Phone.Setting("languageName") });
            Assert.Equal("ภาษาไทย", ((Language)phone.Page).SettingsTextBlock.Text);
            // Choosing a language does not approve the terms; that value is only present after the
            // full first-start flow.
            Assert.Null(Phone.Setting("TermsApproved"));
        }

        [Fact]
        public void LanguageButtonOpensLanguageSelectionWhosePickReturnsToLanguage()
        {
            var phone = new Phone();
            phone.Run("tap ellipse1\nclick Agree\nclick LanguageButton");
            Assert.IsType<LanguageSelection>(phone.Page);

            // Picking in the selection list returns to the Language page, whose text block then
            // shows the chosen name.
            phone.Run("pick lbo 11");

            Assert.Equal("Deutsch", ((Language)phone.Page).SettingsTextBlock.Text);
            Assert.Equal("de", Phone.Setting("languageValue"));
        }

        [Fact]
        public void SettingsShowsTheLanguageAndChangesItByPickerOrBySelection()
        {
            var phone = AtChat();
            phone.Run("click SettingsButton");
            var settings = Assert.IsType<Settings>(phone.Page);
            Assert.Equal("English", settings.SettingsTextBlock.Text);

            // The Settings picker also ignores its first pick, so lp 2 is the one that stores
            // "zh".
            phone.Run("pick lp 3\npick lp 2");
            Assert.Equal("zh", Phone.Setting("languageValue"));

            phone.Run("click button3\npick lbo 0");
            Assert.Equal("한국어", Assert.IsType<Settings>(phone.Page).SettingsTextBlock.Text);
            Assert.Equal("ko", Phone.Setting("languageValue"));
        }

        [Fact]
        public void SettingsOkAndTalkReturnToTheRestoredChat()
        {
            var phone = AtChat();
            phone.Run("type ZentetecTextBox hi\nclick button2\nclick SettingsButton");
            // Sending a message switches SaveConvo from "0" to "1".
            Assert.Equal("1", Phone.Setting("SaveConvo"));

            phone.Run("click button4");
            // The greeting plus the two lines added by sending "hi" come back when Settings
            // returns to the chat.
            Assert.Equal(new[] { "hello", "hi", "hi" }, Lines(phone.Page));
            phone.Run("click SettingsButton\nclick TalkButton");
            Assert.Equal(new[] { "hello", "hi", "hi" }, Lines(phone.Page));
        }

        [Fact]
        public void ClearAsksAndOkLeavesOnlyANewGreeting()
        {
            var phone = AtChat();
            phone.Run("type ZentetecTextBox hi\nclick button2");

            Assert.Contains("Are you sure you want to delete the conversation?", phone.Run("click ClearButton_Copy\ncancel"));
            // Cancel leaves all three lines in place.
            Assert.Equal(3, Lines(phone.Page).Count);
            phone.Run("click ClearButton_Copy\nok");

            Assert.Equal(new[] { "hello" }, Lines(phone.Page));
            // Clearing also rewrites the saved ZenteTecChat list, so a restored chat holds only
            // the new greeting.
            Assert.Equal(new[] { "hello" }, ((List<MainPage.DataNeeded>)Phone.Setting("ZenteTecChat")).Select(d => d.message));
        }

        [Fact]
        public void BackAsksToQuitAndOkEndsTheApp()
        {
            var phone = AtChat();
            phone.Run("back\ncancel");
            Assert.IsType<MainPage>(phone.Page);
            Assert.False(phone.Host.Ended);

            Assert.Contains("Do you want to quit the application?", phone.Run("back\nok"));
            Assert.True(phone.Host.Ended);

            var intro = new Phone();
            // Back asks to quit on the Intro page too, and Ok there also ends the app.
            intro.Run("back\nok");
            Assert.True(intro.Host.Ended);
        }
    }
}
