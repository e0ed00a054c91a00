using System.Text;
using Xunit;
using ZenteTec;

namespace Zentetec.Tests
{
    public class ZenteTecModuleTests
    {
        [Fact]
        public void GetJsonSendsTheCookieAndParsesTheReply()
        {
            string cookie = null;
            Phone.Service.Respond = x =>
            {
                cookie = x.Headers["Cookie"];
                x.Reply = Encoding.UTF8.GetBytes("{\"id\":\"7\",\"msg\":\"ok\",\"response\":\"hi there\",\"result\":\"100\"}");
            };

            Chat chat = ZenteTecModule.GetJson("http://www.zentetec.com/talk.json?text=hi", "abc123");

            Assert.Equal("JSESSIONID=abc123", cookie);
            Assert.Equal(new[] { "7", "ok", "hi there", "100" }, new[] { chat.Id, chat.msg, chat.response, chat.result });
        }
    }
}
