/*
 * Drive the chat pages with typed command scripts and check what a user would see: the list's
 * lines, the text box, the two send buttons, the progress bar and the message boxes. Each test
 * starts at the chat page through NavigationTests.AtChat() or from a new Phone, calls Run, and
 * then reads controls and list items directly. Setting Phone.Service.Respond changes how the
 * service answers, to force error results or a request that gets no reply.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Xunit;

namespace Zentetec.Tests
{
    public class ChatTests
    {
        const string ErrorMessage = "Oops. Something is wrong.Please try again later. :)";

        [Fact]
        public void SendAddsTheUsersLineAndTheServicesReply()
        {
            var phone = NavigationTests.AtChat();

            phone.Run("type ZentetecTextBox good morning\nclick button2");

            var lines = ((MainPage)phone.Page).lbo.Items.Cast<MainPage.DataNeeded>().ToList();
            // The lines are the greeting already shown, the user's line and the reply; the
            // expected reply repeats the sent text, as ChatService.Answer does.
            Assert.Equal(new[] { "hello", "good morning", "good morning" }, lines.Select(d => d.message));
            // huCharVisibility marks the user's own line, so only the middle item is Visible.
            Assert.Equal(new[] { "Collapsed", "Visible", "Collapsed" }, lines.Select(d => d.huCharVisibility));
            Assert.Equal("", ((MainPage)phone.Page).ZentetecTextBox.Text);
        }

        [Fact]
        public void TextWithNoLetterOrDigitGetsNoResponse()
        {
            var phone = NavigationTests.AtChat();

            phone.Run("type ZentetecTextBox ???\nclick button2");

            // ??? has no letter or digit, which ChatService.Answer answers with 404; the page then
            // adds its own no-response line.
            Assert.Equal(new[] { "hello", "???", "i have no response" }, NavigationTests.Lines(phone.Page));
        }

        [Fact]
        public void EmptyTextIsNotSent()
        {
            var phone = NavigationTests.AtChat();

            Assert.Contains("[MessageBox] : Say something!", phone.Run("click button1"));
            Assert.Single(NavigationTests.Lines(phone.Page));
        }

        [Fact]
        public void ErrorResultsShowTheErrorBoxAndAddNoLine()
        {
            var phone = NavigationTests.AtChat();
            foreach (int result in new[] { 400, 401, 500 })
            {
                // The reply carries only a result field; each of these codes must give the same
                // error box and add no line.
                Phone.Service.Respond = x => x.Reply = Encoding.UTF8.GetBytes("{\"result\":" + result + "}");

                Assert.Contains("[MessageBox] : " + ErrorMessage, phone.Run("type ZentetecTextBox hi\nclick button2"));
                Assert.Single(NavigationTests.Lines(phone.Page));
            }

            // A responder that throws leaves the request unanswered; the typed text must survive
            // and the progress bar be hidden again.
            Phone.Service.Respond = x => throw new IOException("the service went away");
            Assert.Contains("[MessageBox] : " + ErrorMessage, phone.Run("type ZentetecTextBox hi\nclick button2"));
            Assert.Equal(new object[] { "hi", Visibility.Collapsed }, new object[] { ((MainPage)phone.Page).ZentetecTextBox.Text, ((MainPage)phone.Page).progressBar.Visibility });
        }

        [Fact]
        public void TypingSwapsTheSendButtonsAndEasterEggsShowTheirBoxes()
        {
            var phone = NavigationTests.AtChat();
            var chat = (MainPage)phone.Page;

            phone.Run("type ZentetecTextBox hi");
            Assert.Equal(new[] { Visibility.Collapsed, Visibility.Visible }, new[] { chat.button1.Visibility, chat.button2.Visibility });
            // Text of spaces only counts as empty, so the buttons swap back.
            phone.Run("type ZentetecTextBox    ");
            Assert.Equal(new[] { Visibility.Visible, Visibility.Collapsed }, new[] { chat.button1.Visibility, chat.button2.Visibility });

            Assert.Contains("I <3 MSP!", phone.Run("type ZentetecTextBox MSP123\nclick button2"));
            Assert.Contains("I MISS YOU JOJO!!", phone.Run("type ZentetecTextBox samjo123\nclick button2"));
        }

        [Fact]
        public void TalkSavesItsSecondPickAndSizesTheBubblesByTheText()
        {
            var phone = new Phone();
            phone.Run("open /Talk.xaml\npick lp 3\npick lp 13");
            Assert.Equal("fi", Phone.Setting("languageValue"));

            phone.Run("type ZentetecTextBox hello\nclick button2\ntype ZentetecTextBox " + new string('a', 30) + "\nclick button2\ntype ZentetecTextBox ???\nclick button2");

            // Skip(2) passes over the items present before sending; the rest alternate user bubble
            // and reply, so even indexes are the user's and odd ones the replies.
            var bubbles = ((Talk)phone.Page).lbo.Items.Cast<Talk.DataNeeded>().Skip(2).ToList();
            Assert.Equal(new[] { "55", "270", "33" }, bubbles.Where((b, i) => i % 2 == 0).Select(b => b.huTextWidth));
            // Widths follow the text: hello gives 55 on both sides, the 30 letters give 270, and
            // ??? gives 33 on the user's side but 209 on the reply's.
            Assert.Equal(new[] { "55", "270", "209" }, bubbles.Where((b, i) => i % 2 == 1).Select(b => b.simTextWidth));
            Assert.Equal("Images/SimChar/icon_sim04@2x.png", bubbles.Last().simChar);

            Phone.Service.Respond = x => throw new IOException("the service went away");
            Assert.Contains("[MessageBox] : " + ErrorMessage, phone.Run("type ZentetecTextBox hi\nclick button2"));
            Assert.Equal(Visibility.Collapsed, ((Talk)phone.Page).progressBar.Visibility);
        }
    }
}
