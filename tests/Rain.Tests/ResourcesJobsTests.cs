using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using PowerPoint;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace Rain.Tests
{
    public class ResourcesJobsTests
    {
        /// <summary>
        /// Runs once, before any test in this class touches Globals or ThisAddIn, so that MonoLoad
        /// takes the first type-load failure.
        /// </summary>
        static ResourcesJobsTests()
        {
            MonoLoad.Prime();
        }

        /// <summary>
        /// Casts the proxy object that StandIn builds for type T, so tags and properties can be set
        /// on interfaces with no Office behind them.
        /// </summary>
        private static T Tagged<T>()
        {
            return (T)new StandIn(typeof(T)).Object;
        }

        private static void Serve(Action<HttpListenerContext> answer, Action<string> client)
        {
            // Binding port 0 makes the OS pick a free port; the listener is stopped straight away
            // so HttpListener can claim that number.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // Serves requests one by one until the listener is disposed at the end of the
                // using block, which makes GetContext throw and ends the loop. IsBackground keeps
                // this thread from holding the process open.
                var server = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var c = listener.GetContext();
                            answer(c);
                            c.Response.Close();
                        }
                    }
                    catch { }
                }) { IsBackground = true };
                server.Start();
                // Runs on the test thread while the listener is live, so the client's assertions
                // fail the test directly.
                client(url);
            }
        }

        [Fact]
        public void QrCodeDecodesBackToItsText()
        {
            string text = "https://www.classroom.example/lesson/qr?id=42&code=x7";
            using (var bitmap = Utils.JPCreateQRCode(text))
            {
                var result = new ZXing.BarcodeReader().Decode(bitmap);
                Assert.NotNull(result);
                Assert.Equal(text, result.Text);
            }
        }

        [Fact]
        public void UploadPostsTheFileToTheUploadHostAndReturnsTheBucketUrlOfTheKey()
        {
            string file = Path.GetTempFileName();
            // Writes the four PNG signature bytes followed by 1, 2, 3, which the assertion on the
            // multipart body looks for.
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            string body = null, host = Qiniu.Conf.Config.UP_HOST;
            try
            {
                Serve(c =>
                {
                    using (var r = new StreamReader(c.Request.InputStream, Encoding.GetEncoding("ISO-8859-1")))
                        body = r.ReadToEnd();
                    // The key in this reply is what PutFileWithoutKey must append to the bucket
                    // URL.
                    byte[] reply = Encoding.UTF8.GetBytes("{\"hash\":\"Fh1\",\"key\":\"k/slide_2_7.png\"}");
                    c.Response.OutputStream.Write(reply, 0, reply.Length);
                }, url =>
                {
                    Qiniu.Conf.Config.UP_HOST = url;
                    string ret = Utils.PutFileWithoutKey(new Qiniu.IO.IOClient(), "tok-1", file, new Qiniu.IO.PutExtra());
                    Assert.Equal(Conf.Config.QINIU_BUCKET_URL + "k/slide_2_7.png", ret);
                });
                // Multipart form field named token, with its value between the blank line and the
                // next CRLF.
                Assert.Contains("name=\"token\"\r\n\r\ntok-1\r\n", body);
                // The file's bytes end the file part, followed by CRLF and the closing boundary.
                Assert.Contains("\r\n\r\n\u0089PNG\u0001\u0002\u0003\r\n--", body);
            }
            finally
            {
                // Restores the shared host so later tests reach the real one.
                Qiniu.Conf.Config.UP_HOST = host;
                File.Delete(file);
            }
        }

        [Fact]
        public void FailedUploadIsRetriedOnceThenGivesNoUrl()
        {
            string file = Path.GetTempFileName();
            string host = Qiniu.Conf.Config.UP_HOST;
            int posts = 0;
            try
            {
                // Every POST gets 503, so any retry fails as well.
                Serve(c => { Interlocked.Increment(ref posts); c.Response.StatusCode = 503; }, url =>
                {
                    Qiniu.Conf.Config.UP_HOST = url;
                    Assert.Null(Utils.PutFileWithoutKey(new Qiniu.IO.IOClient(), "tok-1", file, new Qiniu.IO.PutExtra()));
                });
                // Two requests mean the first attempt plus exactly one retry.
                Assert.Equal(2, posts);
            }
            finally
            {
                Qiniu.Conf.Config.UP_HOST = host;
                File.Delete(file);
            }
        }

        [Fact]
        public void DeckWhoseCoverCarriesThePaperTagUploadsAsPaper()
        {
            var pres = (PPT.Presentation)new StandIn(typeof(PPT.Presentation)).Object;
            PPT.Slide cover = pres.Slides.AddSlide(1, null);
            // Before the tag is set, the new cover slide alone does not make the deck a paper.
            Assert.False(Paper.PaperInfo.IsPaper(pres));

            // The tag as PreparePaper writes it on the new paper's cover.
            PPTTagUtils.SetSlideTag(cover, PPTTagUtils.PAPER_TAG, "PaperTitle", false);
            Assert.True(Paper.PaperInfo.IsPaper(pres));
        }

        [Fact]
        public void MoocVideoShapeGivesBackTheIdThePreviewTaggedItWith()
        {
            PPT.Shape shape = Tagged<PPT.Shape>();
            // -1 is the answer for a shape with no MOOC video tag; the tag value "1234" then
            // parses to 1234.
            Assert.Equal(-1, Video.MOOCVideo.GetMOOCVideoID(shape));
            PPTTagUtils.SetShapeTag(shape, PPTTagUtils.MOOC_VIDEO_TAG, "1234", false);
            Assert.Equal(1234, Video.MOOCVideo.GetMOOCVideoID(shape));
        }

        [Fact]
        public void CoursewareThatCannotBeConfirmedIsRefused()
        {
            var decoded = new Dictionary<string, string>();
            var denied = new Dictionary<string, RainCourseInfo>();
            Exception ex;
            // A slide with no METADATA tag needs no licence check and gives no exception.
            RainCoursewareHelper.CheckSlide(Tagged<PPT.Slide>(), ref decoded, ref denied, out ex);
            Assert.Null(ex);

            // No signed-in user and no server here: nothing can confirm the licence.
            PPT.Slide paid = Tagged<PPT.Slide>();
            // Tag value rc-77 marks the slide as courseware that must be confirmed.
            paid.Tags.Add("METADATA", "rc-77");
            RainCoursewareHelper.CheckSlide(paid, ref decoded, ref denied, out ex);
            Assert.NotNull(ex);
            Assert.Empty(decoded);
        }

        private static PPT.Shape At(float top, float height)
        {
            PPT.Shape s = Tagged<PPT.Shape>();
            StandIn.Of(s).Set("Top", top);
            StandIn.Of(s).Set("Height", height);
            StandIn.Of(s).Set("Width", 100f);
            return s;
        }

        [Fact]
        public void PictureTaggedAsStemOverTwoOptionsScoresAsTheStem()
        {
            // Bullets are listed out of order, at 150 and 100. The picture spans 90 to 190,
            // covering both of them.
            var bullets = new List<Problem.Bullet> { new Problem.Bullet(At(150, 20), false), new Problem.Bullet(At(100, 20), false) };
            PPT.Shape picture = At(90, 100);
            StandIn.Of(picture).Set("Type", Microsoft.Office.Core.MsoShapeType.msoPicture);
            PPTTagUtils.SetShapeTag(picture, PPTTagUtils.PROBLEM_TAG, "ProblemBody", false);
            var shape = new PPTalk.Shape(picture, null);

            var manager = new Paper.ScoreManager(new[] { shape }, bullets);
            manager.Score();
            Paper.ScoreResult result = manager.GetScoreResult(shape);
            Assert.Equal(Paper.ScoreElement.ProblemBody, result.ScoreElement);
            Assert.Equal(1f, result.Score);
        }

        [Fact]
        public void OptionInTheGapNearerItsOwnBulletScoresAsThatOption()
        {
            // The option spans 125 to 145: 5 below the near bullet's bottom at 120 and 55 above
            // the far bullet's top at 200.
            var near = new Problem.Bullet(At(100, 20), false);
            var bullets = new List<Problem.Bullet> { near, new Problem.Bullet(At(200, 20), false) };
            PPT.Shape option = At(125, 20);
            PPTTagUtils.SetShapeTag(option, PPTTagUtils.PROBLEM_TAG, "ProblemItem", false);
            var shape = new PPTalk.Shape(option, null);

            var manager = new Paper.ScoreManager(new[] { shape }, bullets);
            manager.Score();
            Paper.ScoreResult result = manager.GetScoreResult(shape);
            Assert.NotNull(result);
            Assert.Same(near, result.Bullet);
            Assert.Equal(1f, result.Score);
        }

        [Fact]
        public void ShareLinkTokenDecryptsWithTheUsersKeyToAuthAndTime()
        {
            // 10 + 10 characters make a 20-byte plaintext, which pads to one 32-byte AES block.
            string input = "token-1001" + "1765700000";
            Exception err;
            string crypt = Utils.GetEncryptString(input, "RainID" + 1001, out err);
            Assert.Null(err);

            // 44 base64 characters with one '=' decode to 32 bytes, an AES-256 key; the IV is that
            // key's first 16 bytes.
            byte[] key = Convert.FromBase64String("RainID1001" + new string('A', 33) + "=");
            var iv = new byte[16];
            Array.Copy(key, iv, 16);
            // Padding None returns the raw block, and the pad is then stripped by hand. The last
            // byte gives the pad length: 32 - 12 leaves the 20 input bytes.
            using (var aes = new RijndaelManaged { Key = key, IV = iv, Mode = CipherMode.CBC, Padding = PaddingMode.None })
            {
                byte[] data = Convert.FromBase64String(crypt);
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
                Assert.Equal(32, plain.Length);
                Assert.Equal(input, Encoding.UTF8.GetString(plain, 0, plain.Length - plain[plain.Length - 1]));
            }
        }
    }
}
