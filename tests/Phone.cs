using System;
using System.IO;
using System.IO.IsolatedStorage;
using PhoneStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zentetec.Tests
{
    /// <summary>
    /// The app started in the phone stand-in's host with a store of its own. Web requests go
    /// through the http_proxy setting to one server on 127.0.0.1, which answers as the chat
    /// service stand-in unless a test gives it another responder.
    /// </summary>
    sealed class Phone
    {
        public static readonly LoopbackServer Service = StartService();
        readonly StringWriter output = new StringWriter();

        public Phone(string store = null)
        {
            Store = store ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Environment.SetEnvironmentVariable("ISOLATED_STORE", Store);
            Service.Respond = ChatService.Answer;
            Host = new PhoneHost(typeof(App).Assembly.Location, output);
        }

        public string Store { get; }
        public PhoneHost Host { get; }
        public object Page => Host.Page;

        /// <summary>Runs the commands and returns what the host printed meanwhile.</summary>
        public string Run(string script)
        {
            int start = output.GetStringBuilder().Length;
            Host.Run(script);
            return output.ToString().Substring(start);
        }

        public static object Setting(string key) =>
            IsolatedStorageSettings.ApplicationSettings.Contains(key) ? IsolatedStorageSettings.ApplicationSettings[key] : null;

        static LoopbackServer StartService()
        {
            var server = new LoopbackServer(0, ChatService.Answer);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
            return server;
        }
    }
}
