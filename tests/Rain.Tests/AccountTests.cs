/*
 * Exercises the sign-in data model, the QR and account dialogs, sign-out and the HTTP response
 * handling of Utils. Most tests feed the whole loginsuccess message into a new RainUser through
 * update, then check its fields, a dialog built on it, or Logout. The server test points the
 * private HTTPS host table of Config at a local HttpListener through PointHost and writes the old
 * host back in finally, so later tests see the original host. MonoLoad.Prime runs from the static
 * constructor before any test here touches code that names ThisAddIn or Globals.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Rain.Conf;
using Rain.Login;
using Xunit;

namespace Rain.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// A static constructor runs once, before the first test of this class, so priming happens
        /// before any test body loads ThisAddIn.
        /// </summary>
        static AccountTests()
        {
            MonoLoad.Prime();
        }

        // The whole server message, as RainProtocol hands it on for "loginsuccess".
        private const string LoginSuccess = "{\"op\":\"loginsuccess\",\"loginid\":\"L1\",\"UserID\":1001,\"Auth\":\"token-1001\",\"Name\":\"Teacher Wang\",\"Nickname\":\"wang\","
            + "\"School\":\"\",\"DateJoined\":\"2020-03-04T05:06:07\",\"PPT_Config_Data\":{\"DanmukuConfig\":{\"SpeedRatio\":0.115}},"
            + "\"User_On_Lessons\":[{\"Title\":\"Maths\",\"ID\":555,\"Classroom_ID\":7,\"Start\":\"2024-01-01 08:00:00\"}],"
            + "\"Stable\":{\"Version\":\"2.3.0.1\",\"DownloadURL\":\"http://127.0.0.1/\"}}";

        /// <summary>
        /// Points a host of Conf.Config (the entry CONFIG_INDEX of one of its host tables) at url
        /// and returns the host it held.
        /// </summary>
        private static string PointHost(string table, string url)
        {
            // The field is a private static string array, so writing one element changes what
            // every reader of that table sees until the old value is written back.
            var hosts = (string[])typeof(Config).GetField(table, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string old = hosts[Config.CONFIG_INDEX];
            hosts[Config.CONFIG_INDEX] = url;
            // Callers keep this value and pass it back in a finally block to undo the change.
            return old;
        }

        [Fact]
        public void SignInByQRCode_LoginSuccessMessageSignsTheUserIn()
        {
            var user = new RainUser();
            Assert.False(user.IsLogined);

            // update takes the whole message string, with the nested config, lessons and version,
            // not only the user fields.
            user.update(LoginSuccess);

            Assert.True(user.IsLogined);
            Assert.Equal(1001, user.UserID);
            Assert.Equal("token-1001", user.Auth);
            Assert.Equal("Teacher Wang", user.Name);
            Assert.Equal(new DateTime(2020, 3, 4, 5, 6, 7), user.DateJoined);
            Assert.Equal(555, Assert.Single(user.User_On_Lessons).ID);
            // The test expects SpeedRatio 0.115 from the message to come out as SpeedIndex 3;
            // after Logout the index reads 2.
            Assert.Equal(3, user.PPT_Config_Data.DanmukuConfig.SpeedIndex);
            Assert.True(user.Stable.ElderThan(Config.PRODUCT_VERSION));
        }

        [Fact]
        public void SignInByQRCode_DialogShowsTheServersCodeAndOpensTheCodeInputOnlyForItsLogin()
        {
            using (var form = new QRLoginForm())
            {
                // Find with true searches nested controls as well; indexing [0] throws if the name
                // is absent.
                var picture = (PictureBox)form.Controls.Find("QRCodePicBox", true)[0];
                // The refresh timer is armed for expire - 5 s; a long expiry keeps it from firing here.
                form.ShowQRCode("https://127.0.0.1/login?id=L1", "L1", 3600);

                Assert.Equal("L1", form.LoginID);
                Assert.NotNull(picture.Image);
                // A width above 48 pixels is taken as a rendered code image.
                Assert.True(picture.Image.Width > 48);

                // The digits open only for a "sendcode" of the login shown.
                var digits = form.Controls.Find("CodeMainPanel", true)[0];
                // Before any SendCode the digit panel stays disabled; a SendCode for another
                // login, L2, leaves it so, and only L1, the login shown, enables it.
                Assert.False(digits.Enabled);
                form.SendCode("L2");
                Assert.False(digits.Enabled);
                form.SendCode("L1");
                Assert.True(digits.Enabled);
            }
        }

        [Fact]
        public void SignInByQRCode_DialogShowsOneCodeStatusAndNoRememberMeTipUnasked()
        {
            // Load ends in Connect, which reaches Globals.ThisAddIn: not loadable here.
            ThreadExceptionEventHandler swallow = (s, e) => { };
            // The handler swallows the exception that Load's Connect raises on the UI thread; it
            // is removed in finally so no later test inherits it.
            Application.ThreadException += swallow;
            try
            {
                using (var form = new QRLoginForm())
                {
                    form.Show();
                    form.ShowQRCode("https://127.0.0.1/login?id=L1", "L1", 3600);
                    // With false only direct children of QRCodePanel are searched, and the whole
                    // ordered list of visible names is compared, so an extra visible status label
                    // or tip fails it.
                    Assert.Equal(new[] { "RememberMeCheckBox", "CodeStatusLabel_ToGetCode", "SubtitleLabel", "TitleLabel", "CodeMainPanel", "QRCodePicBox" },
                        form.Controls.Find("QRCodePanel", false)[0].Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Name));
                    form.Hide();
                }
            }
            finally
            {
                Application.ThreadException -= swallow;
            }
        }

        [Fact]
        public void MyAccount_DialogShowsTheSignedInUser()
        {
            var user = new RainUser();
            user.update(LoginSuccess);
            using (var form = new UserInfoForm(user))
            {
                form.Show();
                Assert.Equal("Teacher Wang", form.Controls.Find("NameShowLabel", true)[0].Text);
                Assert.Equal("wang", form.Controls.Find("NicknameShowLabel", true)[0].Text);
                // An empty School in the message is expected to show as the resource text for an
                // unfilled field.
                Assert.Equal(Properties.Resources.String_GENERAL_UNFILLED, form.Controls.Find("SchoolShowLabel", true)[0].Text);
                // Only the year is checked, so the assertion holds whatever date format the
                // culture uses.
                Assert.Contains("2020", form.Controls.Find("JoinTimeLabel", true)[0].Text);
                form.Hide();
            }
        }

        [Fact]
        public void SwitchUser_SameUserSigningInAgainKeepsOneCopyOfItsLessons()
        {
            var user = new RainUser();
            user.update(LoginSuccess);
            // Signing in with the same message twice must not append the lesson list a second
            // time.
            user.update(LoginSuccess);

            Assert.True(user.IsLogined);
            Assert.Single(user.User_On_Lessons);
        }

        [Fact]
        public void SignOut_LogoutClearsTheUser()
        {
            var user = new RainUser();
            user.update(LoginSuccess);

            user.Logout();

            Assert.False(user.IsLogined);
            Assert.Equal(-1, user.UserID);
            Assert.Equal(Properties.Resources.String_LOGIN_USERNAMEWHENLOGOUT, user.Name);
            Assert.Empty(user.User_On_Lessons);
            // After Logout the speed index is expected back at 2, against 3 from the message.
            Assert.Equal(2, user.PPT_Config_Data.DanmukuConfig.SpeedIndex);
        }

        [Fact]
        public void ServerCall_OKWithTheBodyOn200AndNotOKOn500()
        {
            // Binding port 0 makes the system pick a free port; the probe is stopped at once so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            // HttpListener prefixes must end with a slash.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The HTTPS host is pointed at plain HTTP on the local port; the old host is kept for
            // the finally block.
            string host = PointHost("serverHost_HTTPS", "http://127.0.0.1:" + port);
            // The background thread does not keep the process alive; its loop ends when
            // listener.Stop makes GetContext throw, which the empty catch absorbs.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var c = listener.GetContext();
                        // Only /api/now answers 200; every other path gets 500 with the same body,
                        // so the failure case differs only in status.
                        c.Response.StatusCode = c.Request.Url.AbsolutePath == "/api/now" ? 200 : 500;
                        byte[] body = Encoding.UTF8.GetBytes("{\"Now\":\"01/02/2024 03:04:05\"}");
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
            try
            {
                // PostJSON/GetJSON first ask Globals.ThisAddIn whether the network is up (which keeps
                // them from compiling under Mono); past that check they hand the request on here.
                MethodInfo send = typeof(Utils).GetMethod("GetResponse", BindingFlags.NonPublic | BindingFlags.Static, null,
                    new[] { typeof(HttpWebRequest), typeof(int), typeof(int) }, null);
                // For an http URL WebRequest.Create returns an HttpWebRequest, the type the
                // invoked method takes.
                Func<string, CallRet> get = path => (CallRet)send.Invoke(null, new object[] { WebRequest.Create(Config.SERVER_HOST + path), 0, 0 });

                CallRet ok = get("/api/now");
                Assert.True(ok.OK);
                Assert.Equal("{\"Now\":\"01/02/2024 03:04:05\"}", ok.Response);

                CallRet failed = get("/api/end_lesson");
                Assert.False(failed.OK);
                // A 500 response is expected to come back as a CallRet with OK false and an
                // exception set, not to throw out of the call.
                Assert.NotNull(failed.Exception);
            }
            finally
            {
                // Stopping the listener ends the server thread; restoring the host keeps later
                // tests off this port.
                listener.Stop();
                PointHost("serverHost_HTTPS", host);
            }
        }
    }
}
