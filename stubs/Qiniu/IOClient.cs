// Stands in for Qiniu.IO (IOClient, PutExtra, PutRet) of the Qiniu upload SDK, which no registry
// serves: a file goes to Config.UP_HOST as one multipart form POST of the token and the file.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Qiniu.IO
{
    public class PutExtra
    {
    }

    public class PutRet
    {
        public HttpStatusCode StatusCode { get; internal set; }
        public string key { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public class IOClient
    {
        public IWebProxy Proxy { get; set; }

        /// <summary>
        /// Uploads the file and lets the server name it. Once the reply is read, its key and status
        /// go into the result; a failure goes into its Exception instead of being thrown.
        /// </summary>
        public PutRet PutFileWithoutKey(string upToken, string localFile, PutExtra extra)
        {
            PutRet ret = new PutRet();
            try
            {
                string boundary = "----" + Guid.NewGuid().ToString("N");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Qiniu.Conf.Config.UP_HOST);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                if (Proxy != null)
                {
                    request.Proxy = Proxy;
                }
                using (Stream body = request.GetRequestStream())
                {
                    Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"token\"\r\n\r\n" + upToken + "\r\n");
                    Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(localFile) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    using (FileStream file = File.OpenRead(localFile))
                    {
                        file.CopyTo(body);
                    }
                    Write(body, "\r\n--" + boundary + "--\r\n");
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    JObject reply = JObject.Parse(reader.ReadToEnd());
                    ret.key = (string)reply["key"];
                    ret.StatusCode = response.StatusCode;
                }
            }
            catch (WebException e)
            {
                ret.Exception = e;
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    ret.StatusCode = response.StatusCode;
                }
            }
            catch (Exception e)
            {
                ret.Exception = e;
            }
            return ret;
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
