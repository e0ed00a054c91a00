// Stand-in for the chat service at api.aicr.zentetec.com: a small HTTP server on 127.0.0.1 that
// the app reaches through the http_proxy setting. It answers request.p from the request itself.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace PhoneStandIn
{
    /// <summary>One request and the reply that a responder fills in.</summary>
    public sealed class Exchange
    {
        /// <summary>The request target: a full URL when the server is reached as a proxy.</summary>
        public string Target { get; internal set; }
        public NameValueCollection Headers { get; } = new NameValueCollection();
        public byte[] Body { get; internal set; }

        public NameValueCollection ReplyHeaders { get; } = new NameValueCollection { { "Content-Type", "application/json; charset=utf-8" } };
        public byte[] Reply { get; set; } = new byte[0];
    }

    /// <summary>A plain HTTP/1.1 server on 127.0.0.1, one request per connection.</summary>
    public sealed class LoopbackServer : IDisposable
    {
        readonly TcpListener listener;

        public LoopbackServer(int port, Action<Exchange> respond)
        {
            Respond = respond;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }
        public Action<Exchange> Respond { get; set; }

        public void Dispose() => listener.Stop();

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        Serve(client);
                    }
                    catch (IOException)
                    {
                        // the client went away
                    }
                });
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var exchange = new Exchange();
                string[] request = ReadLine(stream).Split(' ');
                if (request.Length < 3)
                    return;
                exchange.Target = request[1];
                for (string line; (line = ReadLine(stream)) != "";)
                    exchange.Headers.Add(line.Substring(0, line.IndexOf(':')), line.Substring(line.IndexOf(':') + 1).Trim());
                exchange.Body = new byte[int.Parse(exchange.Headers["Content-Length"] ?? "0")];
                for (int read = 0; read < exchange.Body.Length;)
                    read += stream.Read(exchange.Body, read, exchange.Body.Length - read);
                Respond(exchange);
                var head = new StringBuilder("HTTP/1.1 200 OK\r\n");
                foreach (string key in exchange.ReplyHeaders)
                    head.Append(key + ": " + exchange.ReplyHeaders[key] + "\r\n");
                // Every reply here is 200 OK and the connection is closed after it, whereas an
                // HTTP/1.1 server keeps connections open by default; the chat result travels only
                // in the JSON body.
                head.Append($"Content-Length: {exchange.Reply.Length}\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
                byte[] bytes = Encoding.ASCII.GetBytes(head.ToString());
                stream.Write(bytes, 0, bytes.Length);
                stream.Write(exchange.Reply, 0, exchange.Reply.Length);
            }
        }

        static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            for (int b; (b = stream.ReadByte()) != '\n' && b != -1;)
                if (b != '\r')
                    line.Append((char)b);
            return line.ToString();
        }
    }

    public static class ChatService
    {
        static int requests;

        /// <summary>request.p?key=..&amp;lc=..&amp;text=..: result 401 without a key, 400 without lc or text,
        /// 404 for text with no letter or digit, else 100 with the received text as the response;
        /// 500 when answering fails.</summary>
        public static void Answer(Exchange exchange)
        {
            var query = new NameValueCollection();
            int id = Interlocked.Increment(ref requests), result;
            string response = "", msg;
            try
            {
                var uri = new Uri(new Uri("http://localhost/"), exchange.Target);
                foreach (string pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    query[Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals))] =
                        equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
                if (string.IsNullOrEmpty(query["key"]))
                    (result, msg) = (401, "key is missing");
                else if (query["lc"] == null || query["text"] == null)
                    (result, msg) = (400, "lc and text are needed");
                else if (!query["text"].Any(char.IsLetterOrDigit))
                    (result, msg) = (404, "no response");
                else
                    (result, msg, response) = (100, "OK", query["text"]);
            }
            catch (Exception e)
            {
                (result, msg) = (500, e.Message);
            }
            Console.WriteLine($"chat service: lc={query["lc"]} text={query["text"]} -> {result}");
            exchange.Reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { result, id, response, msg }));
        }
    }
}
