/*
 * These tests check ZenteTecModule's parsing and HTTP helpers. Each test that needs a particular
 * reply installs its own Phone.Service.Respond callback, which sees the request's headers and body
 * and sets the reply bytes and headers. The static constructor installs ChatService.Answer as the
 * default for the class. Tests that replace the callback overwrite that shared value.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;
using ZenteTec;

namespace Zentetec.Tests
{
    public class ZenteTecModuleTests
    {
        /// <summary>Sets http_proxy before this class's first request.</summary>
        static ZenteTecModuleTests() => Phone.Service.Respond = PhoneStandIn.ChatService.Answer;

        [Fact]
        public void GetChatReadsEachFieldWithTheCommasAndColonsOfItsValue()
        {
            // All four fields are quoted strings here.
            Chat chat = ZenteTecModule.GetChat("{\"id\":\"5\",\"msg\":\"ok\",\"response\":\"hi\",\"result\":\"100\"}");
            Assert.Equal(new[] { "5", "ok", "hi", "100" }, new[] { chat.Id, chat.msg, chat.response, chat.result });

            // A value containing a comma and a colon must come back whole, and an unquoted number
            // after it must not spill into the response.
            Assert.Equal("well, it is 10:30", ZenteTecModule.GetChat("{\"response\":\"well, it is 10:30\",\"result\":100}").response);
        }

        [Fact]
        public void GetJsonSendsTheCookieAndParsesTheGzippedReply()
        {
            string cookie = null;
            // The callback captures the Cookie header and returns a gzip-compressed JSON body
            // marked with Content-Encoding gzip, so GetJson must decompress before parsing.
            Phone.Service.Respond = x =>
            {
                cookie = x.Headers["Cookie"];
                byte[] json = Encoding.UTF8.GetBytes("{\"id\":\"7\",\"msg\":\"ok\",\"response\":\"hi there\",\"result\":\"100\"}");
                var body = new MemoryStream();
                using (var gzip = new GZipStream(body, CompressionMode.Compress))
                    gzip.Write(json, 0, json.Length);
                x.ReplyHeaders["Content-Encoding"] = "gzip";
                x.Reply = body.ToArray();
            };

            Chat chat = ZenteTecModule.GetJson("http://www.zentetec.com/talk.json?text=hi", "abc123");

            // The bare session value passed in is sent as a JSESSIONID cookie.
            Assert.Equal("JSESSIONID=abc123", cookie);
            Assert.Equal(new[] { "7", "ok", "hi there", "100" }, new[] { chat.Id, chat.msg, chat.response, chat.result });
        }

        [Fact]
        public void PostDataPostsTheFormAndDecodesTheReplyAsGB2312()
        {
            string form = null, type = null;
            Phone.Service.Respond = x =>
            {
                (form, type) = (Encoding.ASCII.GetString(x.Body), x.Headers["Content-Type"]);
                // The reply is encoded in GB2312, so the test only passes if PostData decodes with
                // that same encoding.
                x.Reply = Encoding.GetEncoding("GB2312").GetBytes("你好，世界");
            };

            Assert.Equal("你好，世界", ZenteTecModule.PostData("http://www.zentetec.com/post", Encoding.ASCII.GetBytes("a=1&b=2")));
            Assert.Equal(new[] { "a=1&b=2", "application/x-www-form-urlencoded" }, new[] { form, type });
        }

        [Fact]
        public void GethtmlCodeReturnsThePageAndGetCookieItsSetCookieHeader()
        {
            Phone.Service.Respond = x =>
            {
                x.ReplyHeaders["Set-Cookie"] = "JSESSIONID=xyz; Path=/";
                x.Reply = Encoding.UTF8.GetBytes("<html>hi</html>");
            };

            Assert.Equal("<html>hi</html>", ZenteTecModule.GethtmlCode("http://www.zentetec.com/talk.htm"));
            Assert.Equal("JSESSIONID=xyz; Path=/", ZenteTecModule.GetCookie("http://www.zentetec.com/talk.htm"));
        }

        [Fact]
        public void GethtmlCodeAndGetCookieGiveNullWhenTheRequestFails()
        {
            // Port 1 on loopback refuses the connection, and both helpers return null instead of
            // throwing.
            Assert.Null(ZenteTecModule.GethtmlCode("http://127.0.0.1:1/"));
            Assert.Null(ZenteTecModule.GetCookie("http://127.0.0.1:1/"));
        }

        [Fact]
        public void GetValidNameStripsWhatAFileNameCannotHold()
        {
            // The characters ? / \ | * : < > and " are removed while ; and the dot stay, and an
            // empty name gives null.
            Assert.Equal("ab;c.txt", ZenteTecModule.GetValidName("a?/b\\|*;:c<>\".txt"));
            Assert.Null(ZenteTecModule.GetValidName(""));
        }
    }
}
