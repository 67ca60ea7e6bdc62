/*
 * Gathers static helpers for the add-in's shared Utils class: parsing tag text, numbering
 * duplicate names, temp-folder and path helpers, HTTP calls to the configured server, file uploads
 * through the Qiniu library, image scaling and conversion to WPF sources, QR code drawing, and
 * PowerPoint shape, title and media-player operations. The network code shares mutable state.
 * GetRainToken caches an upload token together with the time it was fetched, and the URL-based
 * GetResponse rewrites Conf.Config.USEIEPROXY and Conf.Config.SERVER_INDEX as it falls back
 * between connection modes. Every HTTP call goes through the request-based GetResponse, whose null
 * result tells its caller to build a fresh request and try again with one fewer retry.
 * PutFileWithoutKey takes a token from GetRainToken and renews it itself when the upload reports a
 * 401.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using System.Net;
using Newtonsoft.Json;
using System.Windows.Interop;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Windows.Input;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Qiniu.IO;
using Newtonsoft.Json.Linq;
using Qiniu;
using MessagingToolkit.QRCode.Codec;

namespace Rain
{
    partial class Utils
    {
        #region 默认宽高
        public static double normalWidth = 1366d;
        public static double normalHeight = 768d;
        #endregion

        #region 参数

        private static string AES_TOKEN = "YOUR_AES_TOKEN";
        private static int BLOCK_SIZE = 32;
        private static int KEY_LENGTH = 43;

        #endregion

        #region Tag标签字符串解析
        //省略号的字符表示
        internal static string EllipsisStr = "...";
        //标签头
        public static string ForeTag = "[";
        //标签尾
        public static string RearTag = "]";
        //分隔符
        public static string Spliter = "#";

        /// <summary>
        /// Cuts text at each marker of the form Spliter + e + Spliter + "_". It takes the spliters
        /// in order and searches forward from the end of the previous marker, so the result has one
        /// more piece than there are spliters. Example with Spliter "#": text "a#x#_b#y#_c" and
        /// spliters {"x","y"} find "#x#_" at 1, giving "a" and moving to 5 (1 + 1 + 3). Then "#y#_"
        /// is found at 6, giving "b" and moving to 10, and the tail "c" completes {"a","b","c"}.
        /// </summary>
        public static string[] ArraySplit(string text, string[] spliters)
        {
            List<string> str = new List<string>();
            int startIndex = 0;
            int index = 0;
            foreach (string e in spliters)
            {
                index = text.IndexOf(Spliter + e + Spliter + "_", startIndex);
                var s = text.Substring(startIndex, index - startIndex);
                str.Add(s);
                // The added 3 skips the two Spliter characters and the underscore, which only
                // holds while Spliter is one character long.
                startIndex = index + e.Length + 3;
            }
            var l = text.Substring(startIndex, text.Length - startIndex);
            str.Add(l);
            return str.ToArray();
        }

        //解析获得Tag，返回{ShapeID, ShapeType}
        public static void GetShapeIDAndType(string tagShape, out string id, out string type)
        {
            // Both outputs start as null, so a parse failure or a missing key leaves null behind;
            // the empty catch swallows malformed JSON.
            id = null; type = null;
            // The tag holds JSON members without braces, e.g. "id":"5","shapetype":"video", so
            // wrapping it in braces makes a parsable object.
            string json = "{" + tagShape + "}";
            try
            {
                var v = JObject.Parse(json);
                id = (string)v["id"]; type = (string)v["shapetype"];
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Converts tag text such as ["id":"7"]_ into {"id":"7"} by turning every "[" into "{" and
        /// every "]_" into "}", then reads the id member. Unlike GetShapeIDAndType, it lets parse
        /// errors and a null tagText escape as exceptions.
        /// </summary>
        public static string GetTagID( string tagText)
        {
            return (string)JObject.Parse(tagText.Replace("[", "{").Replace("]_", "}"))["id"];
        }
         #endregion

        #region Shape编排操作
        /// <summary>
        /// Measures the candidate as one unconstrained run in the TextBlock's family, style,
        /// weight, stretch and size. The result therefore ignores the block's own width, wrapping
        /// and padding, and the brush plays no part in the size.
        /// </summary>
        public static System.Windows.Size MeasureString(string candidate, TextBlock tb)
        {
            var formattedText = new FormattedText(
                candidate, System.Globalization.CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight,
                new Typeface(tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch),
                tb.FontSize, System.Windows.Media.Brushes.Black);
            return new System.Windows.Size(formattedText.Width, formattedText.Height);
        }

        internal partial class NameString
        {
            /// <summary>
            /// Number parsed from a trailing "(n)"; it stays 0 when the name has no valid suffix.
            /// </summary>
            public int Index;
        }

        /// <summary>
        /// Splits a name such as "Item(12)" into Base "Item" and Index 12: with '(' at 4 in an
        /// 8-character name, Substring(5, 8 - 2 - 4) yields "12". Only a positive integer counts,
        /// so "Item(0)", "Item()" and "Item(x)" keep the whole text as Base with Index 0. Null or
        /// empty input yields null.
        /// </summary>
        internal static NameString CalcNameString(string name)
        {
            if (string.IsNullOrEmpty(name)) { return null; }

            if (name.EndsWith(")"))
            {
                int index = name.LastIndexOf('(');
                if (index > -1 && index < name.Length - 1)
                {
                    //没有检查（）之间如果除了数字还有其他语言的问题。
                    string s = name.Substring(index + 1, name.Length - 2 - index);
                    int temp = 0;
                    if (int.TryParse(s, out temp) && temp > 0)
                    {
                        return new NameString() { Base = name.Substring(0, index), Index = temp };
                    }
                }
            }
            return new NameString() { Base = name };
        }
        /// <summary>
        /// Makes a name unique against list. It returns name untouched when it is absent from list
        /// or list is empty, and returns string.Empty for a null or empty name.
        /// </summary>
        public static string GetName(string name, IList<string> list, out bool changed)
        {
            changed = false;
            if (!string.IsNullOrEmpty(name))
            {
                if (list != null && list.Count > 0)
                {
                    //如果当前名字，不存在于list中，则直接返回。
                    int index = 0;
                    for (; index < list.Count; index++)
                    {
                        if (name == list[index]) { break; }
                    }

                    // Reached only when name was found in list. Because name also matches its own
                    // entry (same Base, same Index), Index is always raised in the loop below and
                    // changed becomes true.
                    if (index < list.Count)
                    {
                        NameString ns = CalcNameString(name);
                        if (ns != null)
                        {
                            NameString cns = null;
                            // Each entry with the same Base and an Index not below the current one
                            // pushes Index past it. After the loop, Index is therefore larger than
                            // every same-Base index in list, whatever the order. Example: "Slide"
                            // against {"Slide","Slide(2)"} goes 0 → 1 → 3.
                            foreach (string temp in list)
                            {
                                try
                                {
                                    cns = CalcNameString(temp);
                                    if (cns != null)
                                    {
                                        if (cns.Base == ns.Base && ns.Index <= cns.Index)
                                        {
                                            ns.Index = cns.Index + 1;
                                            changed = true;
                                        }
                                    }
                                }
                                catch { }
                            }
                            return ns.Name;
                        }
                    }
                }
                return name;
            }
            return string.Empty;
        }
        #endregion

        #region 系统方法
        /// <summary>
        /// Creates and returns a new folder in the user temp path, named by a fresh GUID.
        /// GetTempPath ends with a separator, so plain concatenation forms the path.
        /// </summary>
        public static string GetTemporaryDirectory()
        {
            string tempDirectory = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString();
            System.IO.Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

        /// <summary>
        /// Removes the folder and everything under it. Any failure, including a missing path or a
        /// locked file, is swallowed.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Calls GetShortPathName twice: first with no buffer and size 0 to learn the needed
        /// length, then with a buffer of that length. A zero result or an exception at either step
        /// returns name unchanged.
        /// </summary>
        public static string GetShortPath(string name)
        {
            int len = 0;
            try
            {
                len = GetShortPathName(name, null, 0);
            }
            catch { }
            if (len == 0)
            {
                return name;
            }
            StringBuilder shortPathStringBuilder = new StringBuilder(len);
            try
            {
                len = GetShortPathName(name, shortPathStringBuilder, len);
            }
            catch { }

            if (len == 0)
            {
                return name;
            }
            return shortPathStringBuilder.ToString();
        }
        #endregion

        #region 七牛上传方法
        /// <summary>
        /// Copies the configured bucket into the class's bucket field and initializes the Qiniu
        /// library's settings.
        /// </summary>
        public static void initQiniu()
        {
            bucket = Conf.Config.BUCKET;
            Qiniu.Conf.Config.Init();
        }

        /// <summary>
        /// Cached upload token; null or whitespace means a new one must be fetched.
        /// </summary>
        private static string _token = null;
        /// <summary>
        /// Time the cached token was fetched; GetRainToken compares it against the current time.
        /// </summary>
        private static DateTime _startTime = new DateTime(2016, 1, 1);

        /// <summary>
        /// Returns the cached upload token. It fetches a new one when none is cached, when
        /// forceRenew is set, or when the cached one is more than 1800 seconds old. The server is
        /// asked for a 3600-second token, so renewal happens at half its lifetime. Failures clear
        /// the cache and throw, so the next call fetches again.
        /// </summary>
        public static string GetRainToken(bool forceRenew = false)
        {
            DateTime currentTime = DateTime.Now;
            TimeSpan timeSpan = currentTime.Subtract(_startTime);

            if (string.IsNullOrWhiteSpace(_token) || forceRenew || (timeSpan.TotalSeconds > 1800))
            {
                // Request body: bucket key, requested lifetime, the signed-in user's id and auth
                // token, the UI culture, and the lowercase string "true" for encode_playpath.
                var c = new { uptoken_key = Conf.Config.BUCKET, duration_in_seconds = 3600, uid = Globals.ThisAddIn.ActiveUser.UserID, user_token = Globals.ThisAddIn.ActiveUser.Auth, version = "1.2", locale = ResourcesManager.CurrentUsedCultureName, encode_playpath = true.ToString().ToLower() };
                var r = Utils.PostJSON("/api/get_qiniu_token", c);

                if (r.OK)
                {
                    try
                    {
                        var jo = JObject.Parse(r.Response);
                        JToken jt = null;
                        // A reply without a Token member is treated as a server error. Its body is
                        // read into RainRet to get Msg, which becomes the exception text.
                        if (jo.TryGetValue("Token", out jt))
                        {
                            _token = jt.ToString();
                            _startTime = DateTime.Now;
                            return _token;
                        }
                        else
                        {
                            _token = null;
                            var ret = new RainRet();
                            try
                            {
                                JsonConvert.PopulateObject(r.Response, ret);
                            }
                            catch { }
                            throw new Exception(ret.Msg);
                        }
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        // ThreadAbortException is rethrown as is, rather than being wrapped by the
                        // catch below.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, including the RainRet exception above, is rethrown as
                        // a plain Exception that carries only the message.
                        _token = null;
                        throw new Exception(ex.Message);
                    }
                }
                else
                {
                    _token = null;
                    // Non-OK HTTP result; the message reads "Upload failed, please try again."
                    throw new Exception("上传失败，请重试。");
                }
            }
            else
            {
                return _token;
            }
        }
        /// <summary>
        /// Uploads localFile under a server-chosen key. It returns QINIU_BUCKET_URL plus that key,
        /// or null when the client throws or every attempt fails. With the default retryTimes of 1
        /// there are at most two attempts.
        /// </summary>
        public static string PutFileWithoutKey(Qiniu.IO.IOClient target, string upToken, string localFile, Qiniu.IO.PutExtra extra, bool showMessage = false, int retryTimes = 1)
        {
            Qiniu.IO.PutRet ret = null;
            try
            {
                ret = target.PutFileWithoutKey(upToken, localFile, extra);
            }
            catch
            {
                return null;
            }

            if (ret.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return Rain.Conf.Config.QINIU_BUCKET_URL + ret.key;
            }
            else
            {
                if (retryTimes > 0)
                {
                    // A 401 in the exception message forces a fresh token before the retry; other
                    // failures retry with the same token. If renewal fails, the error is shown
                    // when showMessage is set and then propagates.
                    if (ret.Exception != null && !string.IsNullOrEmpty(ret.Exception.Message) && ret.Exception.Message.Contains("401"))
                    {
                        try
                        {
                            upToken = GetRainToken(true);
                        }
                        catch (Exception ex)
                        {
                            if (showMessage)
                            {
                                Globals.ThisAddIn.ShowMessage(ex.Message);
                            }
                            throw ex;
                        }
                    }
                    // Each recursion decrements retryTimes, so the attempts stop at 0 and null is
                    // returned.
                    return PutFileWithoutKey(target, upToken, localFile, extra, showMessage, retryTimes - 1);
                }
                return null;
            }
        }

        #endregion

        #region HttpClient and Proxy
        /// <summary>
        /// POSTs jsonObj to a path on SERVER_HOST with a default timeout of 100000 ms. Passing
        /// usingConfigProxy as true allows one proxy-mode fallback.
        /// </summary>
        public static CallRet PostJSON(string url_sub, object jsonObj, int timeout = 100000, int retryTimes = 0, int sleepBeforeRetry = 0)
        {
            return GetResponse(url_sub, "POST", Conf.Config.USEIEPROXY, true, jsonObj, timeout, retryTimes, sleepBeforeRetry);
        }
        /// <summary>
        /// GET with no body and a shorter 15000 ms default timeout; otherwise it follows the same
        /// path and fallbacks as PostJSON.
        /// </summary>
        public static CallRet GetJSON(string url_sub, int timeout = 15000, int retryTimes = 0, int sleepBeforeRetry = 0)
        {
            return GetResponse(url_sub, "GET", Conf.Config.USEIEPROXY, true, null, timeout, retryTimes, sleepBeforeRetry);
        }
        /// <summary>
        /// Builds a fresh request for each attempt, since an HttpWebRequest can be sent only once.
        /// Three loops feed back into this method: a null from the request-based GetResponse
        /// retries with retryTimes - 1, a TLS trust failure switches to server index 1 and repeats,
        /// and a connection failure through a proxy repeats once with the proxy mode flipped.
        /// </summary>
        private static CallRet GetResponse(string url_sub, string method, bool useIEProxy, bool usingConfigProxy, object jsonObj = null, int timeout = 100000, int retryTimes = 0, int sleepBeforeRetry = 0)
        {
            bool proxyEnable = false;
            try
            {
                // When the messager reports the network down, this returns a BadRequest result
                // with "Network connection error" without touching the network.
                if (!Globals.ThisAddIn.RainMessager.IsNetworkOK)
                {
                    return new CallRet(System.Net.HttpStatusCode.BadRequest, "网络连接异常");
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Conf.Config.SERVER_HOST + url_sub);
                request.Method = method;
                request.Timeout = timeout;
                request.ContentType = "text/json";
                // The default proxy is the system one. When it would be used for this URI and
                // useIEProxy is false, an empty WebProxy replaces it so the request goes direct.
                // proxyEnable records that a proxy was in the path, which gates the
                // connect-failure fallback below.
                if (request.Proxy != null && !request.Proxy.IsBypassed(request.RequestUri))
                {
                    proxyEnable = true;
                    if (!useIEProxy)
                    {
                        request.Proxy = new WebProxy();
                    }
                }
                if (jsonObj != null)
                {
                    var jsonString = JsonConvert.SerializeObject(jsonObj, Formatting.None);
                    using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
                    {
                        sw.Write(JsonConvert.SerializeObject(jsonObj, Formatting.None));
                        sw.Flush();
                        sw.Close();
                    }
                }
                // The inner call returns null only while retryTimes is above 0, so this recursion
                // ends once the retries are used up.
                CallRet ret = GetResponse(request, retryTimes, sleepBeforeRetry);
                if (ret == null)
                {
                    return GetResponse(url_sub, method, useIEProxy, usingConfigProxy, jsonObj, timeout, retryTimes - 1, sleepBeforeRetry);
                }
                // When a flipped proxy mode is what worked, it is saved to the config so later
                // calls start with it.
                if (Conf.Config.USEIEPROXY != useIEProxy)
                {
                    //当第一次成功的连接方式与Config中的不一致时，修改Config中的值。
                    Conf.Config.USEIEPROXY = useIEProxy;
                }
                return ret;
            }
            catch (Exception ex)
            {
                if (ex is WebException && (ex as WebException).Status == WebExceptionStatus.TrustFailure)
                {
                    // Once SERVER_INDEX is 1, this branch stops recursing and the failure falls
                    // through to the checks below.
                    if (Conf.Config.SERVER_INDEX != 1)
                    {
                        Conf.Config.SERVER_INDEX = 1;
                        return GetResponse(url_sub, method, useIEProxy, usingConfigProxy, jsonObj, timeout, retryTimes, sleepBeforeRetry);
                    }
                }
                // The flipped attempt passes usingConfigProxy as false, so the proxy mode is
                // flipped at most once per call.
                if (ex is WebException && (ex as WebException).Status == WebExceptionStatus.ConnectFailure && proxyEnable && usingConfigProxy)
                {
                    return GetResponse(url_sub, method, !useIEProxy, false, jsonObj, timeout, retryTimes, sleepBeforeRetry);
                }
                // Anything else, including exceptions rethrown by the inner GetResponse, is
                // returned as a BadRequest result that wraps the exception.
                return new CallRet(System.Net.HttpStatusCode.BadRequest, ex);
            }
        }
        /// <summary>
        /// PUTs an application/json body to an absolute url. It shares the retry loop through the
        /// inner GetResponse but has no proxy handling or server fallback. A trust or connect
        /// failure rethrown by the inner call therefore ends up as a BadRequest result here.
        /// </summary>
        public static CallRet PutJSON(string url, object jsonObj = null, int timeout = 100000, int retryTimes = 0, int sleepBeforeRetry = 0)
        {
            try
            {
                if (!Globals.ThisAddIn.RainMessager.IsNetworkOK)
                {
                    return new CallRet(System.Net.HttpStatusCode.BadRequest, "网络连接异常");
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "PUT";
                request.Timeout = timeout;
                request.ContentType = "application/json";
                if (jsonObj != null)
                {
                    var jsonString = JsonConvert.SerializeObject(jsonObj, Formatting.None);
                    using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
                    {
                        sw.Write(JsonConvert.SerializeObject(jsonObj, Formatting.None));
                        sw.Flush();
                        sw.Close();
                    }
                }
                CallRet ret = GetResponse(request, retryTimes, sleepBeforeRetry);
                // Null means a retry is due; the recursion builds a new request with one fewer
                // retry.
                return ret ?? PutJSON(url, jsonObj, timeout, retryTimes - 1, sleepBeforeRetry);
            }
            catch (Exception ex)
            {
                return new CallRet(System.Net.HttpStatusCode.BadRequest, ex);
            }
        }

        /// <summary>
        /// Sends the request once. When a retry is due while retryTimes remain, it sleeps and
        /// returns null so the caller can build and send a new request.
        /// Trust and connect failures are rethrown so the caller can fall back. Other exceptions
        /// become a BadRequest result once retries run out.
        /// </summary>
        private static CallRet GetResponse(HttpWebRequest httpWebRequest, int retryTimes, int sleepBeforeRetry)
        {
            HttpWebResponse response = null;
            try
            {
                // HttpWebRequest.GetResponse throws WebException for error status codes. Most
                // failing statuses therefore arrive in the catch below rather than in the status
                // switch further down.
                response = httpWebRequest.GetResponse() as HttpWebResponse;
            }
            catch (Exception ex)
            {
                if (ex is WebException)
                {
                    // These two statuses are left to the URL-based GetResponse, which falls back
                    // on them.
                    if ((ex as WebException).Status == WebExceptionStatus.TrustFailure || (ex as WebException).Status == WebExceptionStatus.ConnectFailure)
                    {
                        throw ex;
                    }
                }
                if (retryTimes <= 0)
                {
                    return new CallRet(System.Net.HttpStatusCode.BadRequest, ex);
                }
                else
                {
                    if (sleepBeforeRetry > 0)
                    {
                        System.Threading.Thread.Sleep(sleepBeforeRetry);
                    }
                    return null;
                }
            }
            if (response != null)
            {
                var code = response.StatusCode;
                // Status-based retry applies only while retries remain. On the last attempt, the
                // body is returned with whatever code came back.
                if (retryTimes > 0)
                {
                    switch (code)
                    {
                        case HttpStatusCode.Forbidden://WebException
                        case HttpStatusCode.GatewayTimeout://WebException
                        case HttpStatusCode.InternalServerError://500
                        case HttpStatusCode.NotFound://WebException
                        case HttpStatusCode.RequestTimeout://WebException
                        case HttpStatusCode.ServiceUnavailable://WebException
                            {
                                if (sleepBeforeRetry > 0)
                                {
                                    System.Threading.Thread.Sleep(sleepBeforeRetry);
                                }
                                // The response is closed before asking for a retry so that its
                                // connection is released.
                                response.Close();
                                return null;
                            }
                    }
                }
                // Disposing the reader also closes the response stream.
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    var responseStr = sr.ReadToEnd();
                    return new CallRet(code, responseStr);
                }
            }
            else
            {
                return new CallRet(System.Net.HttpStatusCode.BadRequest, "No response is got.");
            }
        }
        #endregion

        #region Image方法
        /// <summary>
        /// 图像缩放方法
        /// </summary>
        public static System.Drawing.Image GenerateIconImage(System.Drawing.Image image, int width, int height)
        {
            // Scales the whole source into a width × height bitmap, stretching it when the aspect
            // ratios differ, and keeps the source DPI. The caller owns the returned bitmap.
            System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    // TileFlipXY mirrors the source past its edges, so bicubic sampling at the
                    // border reads real pixels instead of empty ones and leaves no faint halo
                    // along the edges.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }
            return destImage;
        }

        /// <summary>
        /// 图像裁剪方法
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image image, int x, int y, int width, int height)
        {
            // Copies the source rectangle at (x, y) of size width × height into a new bitmap of
            // the same size, pixel for pixel. It uses the same DPI and quality settings as
            // GenerateIconImage.
            System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, x, y, width, height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }
        #endregion

        #region Shape相关操作

        /// <summary>
        /// Adds a video placeholder to the slide: a rectangle filled with the add-in's video
        /// background picture that holds title, text and tips in fixed styles. Returns null when
        /// slide is null; a null text becomes empty.
        /// </summary>
        public static Microsoft.Office.Interop.PowerPoint.Shape AddFakeVideoShape(Slide slide, string title, string text, string tips)
        {
            Microsoft.Office.Interop.PowerPoint.Shape shape = null;
            if (slide != null)
            {
                if (text == null) text = string.Empty;
                // Text layout: the title, a blank paragraph, the body text, five blank paragraphs,
                // then the tips. With one-paragraph body text, the tips are paragraph 9.
                string tempText = string.Format("{1}{0}{0}{2}{0}{0}{0}{0}{0}{0}{3}", Environment.NewLine, title, text, tips);

                float slideWidth = slide.CustomLayout.Width;
                float slideHeight = slide.CustomLayout.Height;

                // The rectangle is 5/7 of the layout width wide, starts 1/7 in from the left, has
                // a 1.4:1 width-to-height ratio, and is centred vertically. For a 960 × 540
                // layout: left 137.1, width 685.7, height 489.8, top (540 − 489.8) / 2 = 25.1.
                shape = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, slideWidth / 7, (slideHeight - slideWidth / 7 * 5 / 1.4f) / 2, slideWidth / 7 * 5, slideWidth / 7 * 5 / 1.4f);
                try
                {
                    // Under the WPP application version, the new shape is fetched again as the
                    // last item of the slide's shapes. An error there keeps the object that
                    // AddShape returned.
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    {
                        shape = slide.Shapes[slide.Shapes.Count];
                    }
                }
                catch { }

                // Autosize is turned off so the box keeps its computed size as text is added.
                shape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
                shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                shape.Fill.UserPicture(Globals.ThisAddIn.VideoBackgroundPicturePath);
                shape.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

                shape.TextFrame.TextRange.Text = tempText;
                shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignJustify;
                shape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
                shape.TextFrame.Orientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal;
                shape.TextFrame.MarginLeft = shape.TextFrame.MarginRight = 28;
                shape.TextFrame.WordWrap = Microsoft.Office.Core.MsoTriState.msoTrue;
                shape.TextFrame.TextRange.Font.Color.RGB = 0xF8F8F8;
                shape.TextFrame.TextRange.Font.Size = 16;
                // Sets the font face for all script groups before the per-paragraph overrides
                // below, which change only size, colour and alignment.
                SetShapeFontFamily(shape, "Microsoft Yahei");
                // Paragraphs(n, -1) returns just paragraph n, and Paragraphs(-1, -1).Count is the
                // total. The first three overrides style the title; the two after them target the
                // last paragraph, the tips.
                shape.TextFrame.TextRange.Paragraphs(1, -1).Font.Size = 20;
                shape.TextFrame.TextRange.Paragraphs(1, -1).Font.Color.RGB = 0xFFFFFF;
                shape.TextFrame.TextRange.Paragraphs(1, -1).ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                shape.TextFrame.TextRange.Paragraphs(shape.TextFrame.TextRange.Paragraphs(-1, -1).Count, -1).Font.Size = 11;
                shape.TextFrame.TextRange.Paragraphs(shape.TextFrame.TextRange.Paragraphs(-1, -1).Count, -1).Font.Color.RGB = 0xC8C8C8;
                //如果文本超过5行，只取5行
                int length = shape.TextFrame.TextRange.Paragraphs(3, -1).Lines(-1, -1).Count - 1;
                // Each wrapped line of the body's first paragraph beyond its first line removes
                // one of the blank paragraphs just before the tips, up to all five. Example: body
                // text that wraps to three lines gives 2 and deletes two blanks.
                for (length = length > 5 ? 5 : length; length > 0; length--)
                {
                    shape.TextFrame.TextRange.Paragraphs(shape.TextFrame.TextRange.Paragraphs(-1, -1).Count - 1, -1).Delete();
                }
            }
            return shape;
        }

        /// <summary>
        /// Sets Name, NameAscii, NameOther and NameFarEast together so Latin, other and East Asian
        /// characters all use the same font. A null shape is ignored.
        /// </summary>
        public static void SetShapeFontFamily(Microsoft.Office.Interop.PowerPoint.Shape shape, string fontFamily)
        {
            if (shape != null)
            {
                shape.TextFrame.TextRange.Font.Name = fontFamily;
                shape.TextFrame.TextRange.Font.NameAscii = fontFamily;
                shape.TextFrame.TextRange.Font.NameOther = fontFamily;
                shape.TextFrame.TextRange.Font.NameFarEast = fontFamily;
            }
        }
        /// <summary>
        /// Uses the first slide's title text. When that is blank, it falls back to the file name
        /// without its last extension: "Deck.v2.pptx" gives "Deck.v2", and a name with no dot is
        /// kept whole.
        /// </summary>
        public static string GetPresentationTitle(Microsoft.Office.Interop.PowerPoint.Presentation _Pres)
        {
            string title = GetPresentationTitle_Exact(_Pres);

            if (string.IsNullOrWhiteSpace(title))
            {
                title = _Pres.Name;
                int index = title.LastIndexOf('.');
                if (index > -1)
                {
                    title = title.Remove(index);
                }
            }
            return title;
        }

        /// <summary>
        /// Reads the title placeholder of the first slide (COM collections are 1-based). It returns
        /// an empty string when there are no slides, no title with a text frame, or reading fails.
        /// </summary>
        public static string GetPresentationTitle_Exact(Microsoft.Office.Interop.PowerPoint.Presentation _Pres)
        {
            string title = string.Empty;
            if (_Pres.Slides.Count > 0)
            {
                var slide = _Pres.Slides[1];
                if (slide.Shapes.HasTitle == Microsoft.Office.Core.MsoTriState.msoTrue && slide.Shapes.Title.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    try
                    {
                        title = slide.Shapes.Title.TextFrame.TextRange.Text;
                        // Vertical tabs, tabs, CR and LF all become spaces so the title reads as
                        // one line.
                        title = title.Replace('\v', ' ').Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
                    }
                    catch
                    {
                        //忽略错误
                    }
                }
            }
            return title;
        }

        /// <summary>
        /// Encodes the bitmap as PNG into memory and decodes that with ImageSourceConverter to give
        /// WPF a source for a GDI+ bitmap.
        /// </summary>
        public static ImageBrush BitmapToImageBrush(System.Drawing.Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ImageBrush image = new ImageBrush();
            ImageSourceConverter imageSourceConverter = new ImageSourceConverter();
            image.ImageSource = (ImageSource)imageSourceConverter.ConvertFrom(ms);
            return image;
        }

        /// <summary>
        /// Reads the whole file into memory and closes it before decoding, so the file is not held
        /// open by the image; the picture is re-encoded as PNG on the way. Returns null for a null
        /// or empty path; a missing file throws.
        /// </summary>
        public static ImageSource PathtoImageSource(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            MemoryStream stream = new MemoryStream();
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            stream.SetLength(fileStream.Length);
            // SetLength sizes the backing buffer, so GetBuffer exposes room for the whole file and
            // one Read call copies into it.
            fileStream.Read(stream.GetBuffer(), 0, (int)fileStream.Length);
            stream.Flush();
            fileStream.Close();
            return BitmapToImageBrush(new System.Drawing.Bitmap(stream)).ImageSource;
        }

        /// <summary>
        /// Downloads url as bytes. It returns null when the network is reported down, when url is
        /// empty, or when anything fails. Like GetResponse, it bypasses the system proxy when
        /// USEIEPROXY is false.
        /// </summary>
        public static byte[] DownloadData(string url)
        {
            byte[] data = null;
            if (Globals.ThisAddIn.RainMessager.IsNetworkOK && !string.IsNullOrEmpty(url))
            {
                try
                {
                    System.Net.WebClient webClient = new System.Net.WebClient();
                    if (webClient.Proxy != null && !webClient.Proxy.IsBypassed(new Uri(url)) && !Conf.Config.USEIEPROXY)
                    {
                        webClient.Proxy = new WebProxy();
                    }
                    data = webClient.DownloadData(url);
                }
                catch { }
            }
            return data;
        }

        /// <summary>
        /// Uses the same download and proxy rule as DownloadData, then decodes the bytes through
        /// BitmapToImageBrush. Unlike DownloadData, download and decode errors propagate. Returns
        /// null when the network is down or url is empty.
        /// </summary>
        public static ImageSource BitmapImageToImageSource(string url)
        {
            if (Globals.ThisAddIn.RainMessager.IsNetworkOK && !string.IsNullOrEmpty(url))
            {
                System.Net.WebClient webClient = new System.Net.WebClient();
                if (webClient.Proxy != null && !webClient.Proxy.IsBypassed(new Uri(url)) && !Conf.Config.USEIEPROXY)
                {
                    webClient.Proxy = new WebProxy();
                }
                byte[] buffer = webClient.DownloadData(url);
                MemoryStream stream = new MemoryStream(buffer);
                return BitmapToImageBrush(new System.Drawing.Bitmap(stream)).ImageSource;
            }
            return null;
        }

        /// <summary>
        /// Performs the same PNG round trip as BitmapToImageBrush, without the brush; any failure
        /// returns null.
        /// </summary>
        public static ImageSource BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ImageSourceConverter imageSourceConverter = new ImageSourceConverter();
                return (ImageSource)imageSourceConverter.ConvertFrom(ms);
            }
            catch { return null; }
        }

        /// <summary>
        /// Checks the text after the last dot for "png", "jpg" or "jpeg" as substrings,
        /// case-sensitively: "a.png" and "a.jpgx" pass, while "a.PNG" and "a" do not.
        /// </summary>
        public static bool ContainsPicExtension(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                var strs = path.Split('.');
                if (strs != null && strs.Length > 1)
                {
                    var type = strs[strs.Length - 1];
                    if (type.Contains("png") || type.Contains("jpg") || type.Contains("jpeg"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Encodes codeStr in byte mode with error-correction level H at 10 pixels per module. It
        /// then pastes the code onto a white 24-bit canvas with a 24-pixel margin on each side, so
        /// a 330-pixel code becomes 378 pixels square.
        /// </summary>
        public static Bitmap JPCreateQRCode(string codeStr)
        {
            QRCodeEncoder encoder = new QRCodeEncoder()
            {
                QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE,
                QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.H,
                QRCodeScale = 10
            };

            var srcBitmap = encoder.Encode(codeStr);
            int paddingSize = 24;
            var destBitmap = new Bitmap(srcBitmap.Width + paddingSize * 2, srcBitmap.Height + paddingSize * 2, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            destBitmap.SetResolution(srcBitmap.HorizontalResolution, srcBitmap.VerticalResolution);
            Graphics g = Graphics.FromImage(destBitmap);
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, srcBitmap.Width + paddingSize * 2, srcBitmap.Height + paddingSize * 2);
            SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.White);
            g.FillRectangle(whiteBrush, rect);
            // The source rectangle uses the larger canvas size; the code's pixels land at (24, 24)
            // inside the white fill.
            g.DrawImage(srcBitmap, paddingSize, paddingSize, rect, GraphicsUnit.Pixel);
            g.Dispose();
            GC.Collect();

            return destBitmap;
        }

        public static string FormatVersionString(string version)
        {
            if (!string.IsNullOrEmpty(version))
            {
                var vs = version.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (vs.Length > 3)
                {
                    if (vs[2] == "0")
                    {
                        version = string.Format("{0}.{1}", vs[0], vs[1]);
                    }
                    else
                    {
                        version = string.Format("{0}.{1}.{2}", vs[0], vs[1], vs[2]);
                    }
                }
            }
            return version;
        }

        /// <summary>
        /// Walks up the logical Parent chain, not the visual tree, and returns the first ancestor
        /// of type T, never child itself. It returns null at the top, or when a parent is not a
        /// FrameworkElement, because the cast then yields null and the next call stops.
        /// </summary>
        public static FrameworkElement FindParent<T>(FrameworkElement child)
        {
            if (child != null && child.Parent != null)
            {
                if (child.Parent is T)
                {
                    return child.Parent as FrameworkElement;
                }
                else
                {
                    return FindParent<T>(child.Parent as FrameworkElement);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Moves logical focus within the hosting window to the window itself, taking it off the
        /// component. Nothing happens when no Window ancestor is found in the logical tree.
        /// </summary>
        public static void ClearWPFComponentFocus(FrameworkElement component)
        {
            var w = FindParent<Window>(component) as Window;
            if (w != null)
            {
                FocusManager.SetFocusedElement(w, w);
            }
        }

        /// <summary>
        /// Widens the drop-down to fit the widest item text, measured with g in the combo's font,
        /// and never makes it narrower than the combo itself. Example: a widest item of 143.2 gives
        /// 144 + 10 = 154, so a combo 120 wide gets 154.
        /// </summary>
        public static void ResetComboBoxDropDownWidth(System.Windows.Forms.ComboBox comboBox, System.Drawing.Graphics g)
        {
            float maxWidth = 0;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                string tempString;
                // With a DisplayMember set, the shown text is read from that member of the item; a
                // read failure counts as empty text.
                if (!string.IsNullOrEmpty(comboBox.DisplayMember))
                {
                    try
                    {
                        tempString = ObjectUtils.GetValue(comboBox.Items[i], comboBox.DisplayMember).ToString();
                    }
                    catch
                    {
                        tempString = "";
                    }
                }
                else
                {
                    tempString = comboBox.Items[i].ToString();
                }

                System.Drawing.SizeF tempSize = g.MeasureString(tempString, comboBox.Font);
                if (maxWidth < tempSize.Width)
                    maxWidth = tempSize.Width;
            }
            // 25 is added instead of 10 when IntegralHeight is off and there are more items than
            // MaxDropDownItems.
            int newWidth = (int)Math.Ceiling(maxWidth) + ((!comboBox.IntegralHeight && comboBox.Items.Count > comboBox.MaxDropDownItems) ? 25 : 10);
            comboBox.DropDownWidth = comboBox.Width > newWidth ? comboBox.Width : newWidth;
        }

        /// <summary>
        /// Applies playerOp and writes the matching status word. Stop, Play and Pause skip the call
        /// when the player is already in that state. Auto pauses a playing player and plays it in
        /// any other state, including stopped, not ready and unknown. A null player leaves status
        /// unchanged.
        /// </summary>
        private static void SetPlayer(PlayerOperation playerOp, Player player, ref string status)
        {
            if (player == null) return;

            var currentState = GetPlayerState(player);
            switch (playerOp)
            {
                case PlayerOperation.Stop:
                    {
                        if (currentState != PlayerState.Stopped)
                        {
                            player.Stop();
                        }
                        status = "stop";
                        break;
                    }
                case PlayerOperation.Play:
                    {
                        if (currentState != PlayerState.Playing)
                        {
                            player.Play();
                        }
                        status = "play";
                        break;
                    }
                case PlayerOperation.Pause:
                    {
                        if (currentState != PlayerState.Paused)
                        {
                            player.Pause();
                        }
                        status = "pause";
                        break;
                    }
                case PlayerOperation.Auto:
                    {
                        if (currentState == PlayerState.Playing)
                        {
                            player.Pause();
                            status = "pause";
                        }
                        else
                        {
                            player.Play();
                            status = "play";
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Controls the media player of shape shapeId in the running slide show. Returns true when
        /// the player was found and driven; any failure, such as no slide show window, returns
        /// false with status unchanged.
        /// </summary>
        public static bool SetPlayer(int shapeId, ref string status, PlayerOperation playerOp = PlayerOperation.Auto)
        {
            bool b = false;
            try
            {
                var player = Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Player(shapeId);
                if (player != null)
                {
                    SetPlayer(playerOp, player, ref status);
                    b = true;
                }
            }
            catch
            {

            }
            return b;
        }

        /// <summary>
        /// With a shape id, reads that player's state. Without one, it reads a state only when the
        /// current slide-show slide has exactly one media shape. Otherwise, or on any error, it
        /// returns Unknown.
        /// </summary>
        public static PlayerState GetPlayerState(int? shapeId = null)
        {
            PlayerState state = PlayerState.Unknown;
            try
            {
                Player player = null;
                if (shapeId.HasValue)
                {
                    player = Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Player(shapeId);
                }
                else
                {
                    var shapes = GetMediaShapes();
                    if (shapes.Count == 1)
                    {
                        player = Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Player(shapes[0].Id);
                    }
                }
                state = GetPlayerState(player);
            }
            catch
            {

            }
            return state;
        }

        /// <summary>
        /// Maps PowerPoint's player state to PlayerState; a null player or an unmapped value gives
        /// Unknown.
        /// </summary>
        private static PlayerState GetPlayerState(Player player)
        {
            PlayerState state = PlayerState.Unknown;
            if (player == null)
            {
                return state;
            }
            switch (player.State)
            {
                case PpPlayerState.ppNotReady:
                    {
                        state = PlayerState.NotReady;
                        break;
                    }
                case PpPlayerState.ppPlaying:
                    {
                        state = PlayerState.Playing;
                        break;
                    }
                case PpPlayerState.ppPaused:
                    {
                        state = PlayerState.Paused;
                        break;
                    }
                case PpPlayerState.ppStopped:
                    {
                        state = PlayerState.Stopped;
                        break;
                    }
            }
            return state;
        }

        /// <summary>
        /// Lists the media shapes on the slide currently shown in the slide show. Errors are
        /// swallowed, so with no slide show the list is empty, and a failure partway returns the
        /// shapes already found.
        /// </summary>
        private static IList<Microsoft.Office.Interop.PowerPoint.Shape> GetMediaShapes()
        {
            IList<Microsoft.Office.Interop.PowerPoint.Shape> shapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
            try
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Slide.Shapes)
                {
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
                    {
                        shapes.Add(shape);
                    }
                }
            }
            catch
            {
            }
            return shapes;
        }
        #endregion
    }
}
