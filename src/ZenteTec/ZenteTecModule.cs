using System;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic;


namespace ZenteTec
{
    /// <summary>
    /// These are stateless helpers. Each request builds its own HttpWebRequest, and nothing is
    /// shared between calls.
    /// </summary>
    static class ZenteTecModule
    {
        /// <summary>
        /// 以POST形式获取返回代码
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <param name="postData">格式化post字符</param>
        /// <returns></returns>
        public static string PostData(string url, byte[] postData)
        {

            string strResult = "";

            // 创立一个 HttpWebRequest 的实例

            System.Net.HttpWebRequest myRequest = (System.Net.HttpWebRequest)WebRequest.Create(url);

            // here you set the User Agent and a few other HTTP headers
            myRequest.UserAgent =
              "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";

            // set the Http method to POST
            myRequest.Method = "POST";

            // set the content mime type and length

            myRequest.ContentType = "application/x-www-form-urlencoded";
            myRequest.Headers.Set("Pragma", "no-cache");
            myRequest.Headers.Set("Cache-Control", "no-cache");
   
            // ContentLength must equal the number of bytes written below, or the request fails
            // when the stream is closed.
            myRequest.ContentLength = postData.Length;

            // write the form values into the request message

            // 获取了流对象并且将数据写入到了流中

            Stream requestStream = myRequest.GetRequestStream();

            requestStream.Write(postData, 0, postData.Length);

            // 关闭流

            requestStream.Close();
    

            // 定义相应的请求

            System.Net.HttpWebResponse myResponse = (System.Net.HttpWebResponse)myRequest.GetResponse();
            
            // The reply body is decoded as GB2312 whatever charset the server declares, so text in
            // another encoding will come back garbled.
            StreamReader reader = new StreamReader(myResponse.GetResponseStream(), Encoding.GetEncoding("GB2312"));
            // it will get the response
            strResult = reader.ReadToEnd();
           
            reader.Close();

            return strResult;
        }


        /// <summary>
        /// 获取Cookie
        /// </summary>
        /// <param name="uri">URL地址</param>
        /// <returns></returns>
        public static string GetCookie(string uri)
        {
            string strResult;
            try
            {


                System.Net.HttpWebRequest myRequest = (System.Net.HttpWebRequest)WebRequest.Create(uri);


                myRequest.UserAgent =
                  "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";


                System.Net.HttpWebResponse myResponse = (System.Net.HttpWebResponse)myRequest.GetResponse();
                // This returns only the raw Set-Cookie header text. It is empty, not null, when
                // the server sets no cookie.
                strResult = myResponse.GetResponseHeader("Set-Cookie");
                myResponse.Close();




            }
            catch (Exception ex)
            {
                // The exception message is matched on a Chinese fragment, so the DNS dialog
                // appears only when the system messages are in Chinese. Every failure returns null
                // either way.
                if (ex.Message.Contains("无法解析"))
                {
                    Interaction.MsgBox("无法解析地址！请检查网络设置！", MsgBoxStyle.Information, "DNS解析错误");

                    return null;

                }
                else
                {
                    return null;
                }
            }

            return strResult;
        }

        /// <summary>
        /// 获取HTML字符串
        /// </summary>
        /// <param name="uri">URL地址</param>
        /// <returns></returns>
        public static string GethtmlCode(string uri)
        {

            string strResult;

            try
            {

                System.Net.HttpWebRequest myRequest = (System.Net.HttpWebRequest)WebRequest.Create(uri);

                myRequest.UserAgent =
                  "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";



                System.Net.HttpWebResponse myResponse = (System.Net.HttpWebResponse)myRequest.GetResponse();
                StreamReader reader;


                // Encoding.Default is the machine's ANSI code page, so the result depends on the
                // Windows locale, unlike PostData and GetJson.
                reader = new StreamReader(myResponse.GetResponseStream(), System.Text.Encoding.Default);

                strResult = reader.ReadToEnd();
                reader.Close();
                myResponse.Close();





            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("无法解析"))
                {
                    Interaction.MsgBox("无法解析地址！请检查网络设置！", MsgBoxStyle.Information, "DNS解析错误");

                    return null;

                }
                else
                {
                    return null;
                }
            }

            return strResult;
        }


        /// <summary>
        /// 以Accept = application/json请求对话数据并解析
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="cookie"></param>
        /// <returns></returns>
        public static Chat GetJson(string uri, string cookie)
        {
            // Unlike GetCookie and GethtmlCode, network errors here are not caught and reach the
            // caller.
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(uri);
            StreamReader reader;
            string strResult;
            Chat c;



            myRequest.KeepAlive = true;
            myRequest.CookieContainer = new CookieContainer();
          // The given cookie is sent only as the JSESSIONID value for this host. The container is
          // new on every call, so no other cookies are carried between requests.
          myRequest.CookieContainer.SetCookies(new Uri("http://www.zentetec.com/"), "JSESSIONID" + "=" + cookie);
            myRequest.UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";
            myRequest.Accept = "application/json, text/javascript, */*; q=0.01";
            myRequest.Headers.Set("Accept-Charset", "utf-8;q=0.7,*;q=0.3");
            myRequest.Headers.Set("Accept-Encoding", "gzip,deflate,sdch");
            myRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            myRequest.Headers.Set("Accept-Language", "zh-CN,zh;q=0.8");
            myRequest.ContentType = "application/json; charset=utf-8";
            myRequest.Referer = "http://www.zentetec.com/talk.htm";
            myRequest.Headers.Set("X-Requested-With", "XMLHttpRequest");
            myRequest.ProtocolVersion = new Version("1.1");

            reader = new StreamReader(myRequest.GetResponse().GetResponseStream(), Encoding.UTF8);
            strResult = reader.ReadToEnd();
          c = GetChat(strResult);
           reader.Close();





            return c;
        }

        /// <summary>
        /// 对ZenteTec返回的数据进行的解析
        /// </summary>
        /// <param name="json">传入的值经过操作</param>
        /// <returns>Chat类型的值</returns>
        public static Chat GetChat(string json)
        {

            Chat c = new Chat();
            // Braces are stripped first, and quotes once the text is cut into pieces, so that each
            // piece reads as a bare key:value pair, e.g. {"id":"5","msg":"hi"} becomes id:5 and msg:hi.
            json = json.Replace("{", "");
            json = json.Replace("}", "");
            // Only a comma followed by a quote ends a pair, as a comma inside a string value never
            // is. Nested objects and arrays are flattened, and pieces without a known key are ignored.
            string[] query = Regex.Split(json, ",(?=\\s*\")");
            for (int i = 0; i <= query.Length - 1; i++)
            {
                query[i] = query[i].Replace("\"", "");
                // Only the text before the first colon is the key. A piece with no colon gives its
                // whole text as the key, matches nothing and is skipped.
                string s = query[i].Split(new char[] { ':' })[0];
                if (s == "id")
                {
                    // All the text after the first colon is kept, colons included. Fields whose key
                    // never appears stay at the Chat default.
                    c.Id = query[i].Split(new char[] { ':' }, 2)[1];
                }
                else if (s == "msg")
                {
                    c.msg = query[i].Split(new char[] { ':' }, 2)[1];
                }
                else if (s == "response")
                {
                    c.response = query[i].Split(new char[] { ':' }, 2)[1];
                }
                else if (s == "result")
                {
                    c.result = query[i].Split(new char[] { ':' }, 2)[1];
                }


            }
            return c;
        }




        /// <summary>
        /// 获取合法的文件名
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetValidName(string path)
        {
            // Null and empty input both return null, never an empty string.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            path = path.Replace("?", "");
            path = path.Replace("/", "");
            path = path.Replace("\\", "");
            path = path.Replace("|", "");
            path = path.Replace("*", "");
            path = path.Replace(":", "");
            path = path.Replace("<", "");
            path = path.Replace(">", "");
            path = path.Replace("\"", "");

            return path;
        }



    }




}
