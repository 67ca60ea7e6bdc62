/*
 * Static helpers used by the add-in, most of them stateless and independent of one another. The
 * screen scale methods divide the monitor bounds by the normalWidth and normalHeight fields,
 * taking the bounds either DPI-corrected from GetScreenBounds or raw from Screen. GetEncryptString
 * fits the key to KEY_LENGTH and pads the input itself. It then gets an AES-CBC transform from
 * CreateEncryptor, which reports setup failure through an out parameter instead of throwing.
 * SlideHash turns each slide's visible shapes (via GetShapeString) and any parsed problem into
 * text, then logs that text and its ComputeHash digest through Globals.ThisAddIn.
 */
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Office = Microsoft.Office.Core;
using RainForms;
using Rain.Problem;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Media;
using Color = System.Drawing.Color;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DI = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Rain
{
    partial class Utils
    {
        static string bucket;

        /// <summary>
        /// Win32 call that writes the short form of path into short_path, whose capacity is passed
        /// as short_len. It returns the length written, the buffer size needed when the buffer is
        /// too small, or 0 on failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetShortPathName(
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string path,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
        System.Text.StringBuilder short_path,
        int short_len);


        /// <summary>
        /// Opens url in the current user's chosen http browser, and falls back to iexplore.exe when
        /// that choice can't be resolved to an executable path.
        /// </summary>
        public static void LaunchBrowser(string url)
        {
            string browserPath = null;
            // The per-user http association names a ProgId; that ProgId's shell\open\command key
            // under HKEY_CLASSES_ROOT holds the browser's launch command line.
            const string userChoice = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            using (var userChoiceKey = Registry.CurrentUser.OpenSubKey(userChoice))
            {
                if (userChoiceKey != null)
                {
                    var progId = userChoiceKey.GetValue("Progid");
                    if (progId != null)
                    {
                        string path = progId + @"\shell\open\command";
                        using (var pathKey = Registry.ClassesRoot.OpenSubKey(path))
                        {
                            if (pathKey != null)
                            {
                                // A missing default value makes ToString throw. The empty catch
                                // then leaves browserPath null, so the fallback below runs.
                                try
                                {
                                    // trim and make lower case for easier processing
                                    path = pathKey.GetValue(null).ToString().ToLower().Replace("\"", "");
                                    // The command usually has arguments after the executable. For
                                    // example, "C:\B\b.exe" --arg "%1" becomes c:\b\b.exe --arg %1
                                    // once lowercased and unquoted, and cutting after the last
                                    // ".exe" leaves c:\b\b.exe.
                                    if (!path.EndsWith(@".exe"))
                                    {
                                        // get rid of everything after the ".exe"
                                        browserPath = path.Substring(0, path.LastIndexOf(@".exe", StringComparison.Ordinal) + 4);
                                    }
                                    else
                                        browserPath = path;
                                }
                                catch { }
                            }
                        }

                    }
                }
            }

            // An empty or null path means one of the lookup steps failed, so url is passed as the
            // argument to iexplore.exe.
            if (string.IsNullOrEmpty(browserPath))
            {
                System.Diagnostics.Process.Start("iexplore.exe", url);
            }
            else
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(browserPath, url));
        }

        /// <summary>
        /// Each straight edge stops r short of the corners, and each corner is a quarter arc inside
        /// a 2r by 2r square. So r=10 gives 20x20 corner squares and a top edge running from X+10
        /// to Right-10. The caller owns the returned GraphicsPath and must dispose it.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath GetRoundRectangle(System.Drawing.Rectangle rectangle, int r)
        {
            int l = 2 * r;
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddLine(new System.Drawing.Point(rectangle.X + r, rectangle.Y), new System.Drawing.Point(rectangle.Right - r, rectangle.Y));
            // GDI+ angles run clockwise from the x-axis. 270 starts at the top of the top-right
            // corner, then 0, 90 and 180 serve the other corners in turn, so each arc ends where
            // the next edge starts.
            gp.AddArc(new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Y, l, l), 270.0F, 90F);
            gp.AddLine(new System.Drawing.Point(rectangle.Right, rectangle.Y + r), new System.Drawing.Point(rectangle.Right, rectangle.Bottom - r));
            gp.AddArc(new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Bottom - l, l, l), 0F, 90F);
            gp.AddLine(new System.Drawing.Point(rectangle.Right - r, rectangle.Bottom), new System.Drawing.Point(rectangle.X + r, rectangle.Bottom));
            gp.AddArc(new System.Drawing.Rectangle(rectangle.X, rectangle.Bottom - l, l, l), 90F, 90F);
            gp.AddLine(new System.Drawing.Point(rectangle.X, rectangle.Bottom - r), new System.Drawing.Point(rectangle.X, rectangle.Y + r));
            gp.AddArc(new System.Drawing.Rectangle(rectangle.X, rectangle.Y, l, l), 180F, 90F);
            return gp;
        }

        /// <summary>
        /// Ratio of the width of the monitor holding the application window, in DPI-adjusted units
        /// from GetScreenBounds, to normalWidth.
        /// </summary>
        private static double GetWidthScale()
        {
            return GetScreenBounds(new IntPtr(Globals.ThisAddIn.Application.HWND)).Width / normalWidth;
        }
        public static double GetHeightScale()
        {
            return GetScreenBounds(new IntPtr(Globals.ThisAddIn.Application.HWND)).Height / normalHeight;
        }

        /// <summary>
        /// No DPI correction here. At 150% scaling the bounds are physical pixels, so this ratio is
        /// 1.5 times the one from GetWidthScale.
        /// </summary>
        public static double GetWidthScale_Real()
        {
            return System.Windows.Forms.Screen.FromHandle(new IntPtr(Globals.ThisAddIn.Application.HWND)).Bounds.Width / normalWidth;
        }
        public static double GetHeightScale_Real()
        {
            return System.Windows.Forms.Screen.FromHandle(new IntPtr(Globals.ThisAddIn.Application.HWND)).Bounds.Height / normalHeight;
        }
        internal static System.Drawing.Rectangle GetScreenWorkingArea_Real(IntPtr hwnd)
        {
            return System.Windows.Forms.Screen.FromHandle(hwnd).WorkingArea;
        }
        /// <summary>
        /// Divides the monitor bounds by the DPI scale factor, so a 3840-pixel-wide screen at 144
        /// DPI reports 2560. At 96 DPI, or when reading the DPI throws, that axis keeps its raw
        /// value.
        /// </summary>
        internal static System.Drawing.Rectangle GetScreenBounds(IntPtr hwnd)
        {
            var rect = System.Windows.Forms.Screen.FromHandle(hwnd).Bounds;

            //考虑dpi scaling（4kHIDPI时很常见）
            System.Drawing.Graphics currentGraphics = System.Drawing.Graphics.FromHwnd(hwnd);
            try
            {
                if (currentGraphics.DpiX > 0
                    && currentGraphics.DpiX != 96)
                {
                    // DpiX/0.96 gives the scale as a percentage, rounded to a whole percent before
                    // dividing by 100. So 144 DPI gives 150 and a scaleX of 1.5, and 120 DPI gives
                    // 1.25.
                    double scaleX = Math.Round(currentGraphics.DpiX / 0.96) / 100;
                    // A monitor at X 0 keeps its origin. Other monitors get their offset scaled
                    // too, so X 3840 becomes 2560 at a scale of 1.5.
                    if (rect.X != 0)
                        rect.X = (int)Math.Round(rect.X / scaleX);
                    rect.Width = (int)Math.Round((rect.Width / scaleX));
                }
            }
            catch { }

            try
            {
                if (currentGraphics.DpiY > 0
                  && currentGraphics.DpiY != 96)
                {
                    double scaleY = Math.Round(currentGraphics.DpiY / 0.96) / 100;
                    if (rect.Y != 0)
                        rect.Y = (int)Math.Round(rect.Y / scaleY);
                    rect.Height = (int)Math.Round((rect.Height / scaleY));
                }
            }
            catch { }

            return rect;
        }

        /// <summary>
        /// Returns Base64 ciphertext, or an empty string with ex set when the transform can't be
        /// built. A fitted key that isn't valid Base64 throws FormatException instead, because that
        /// decode sits outside any try.
        /// </summary>
        public static string GetEncryptString(string Input, string Key, out Exception ex)
        {
            ex = null;

            // 用于得到与密钥长度匹配的2进制数组
            // 密钥的范围为：128位、192位或256位
            string CompatKey;

            // Keys longer than KEY_LENGTH are truncated. Shorter keys get append copies of one
            // AES_TOKEN character, chosen by append modulo its length, so the same shortfall
            // always adds the same filler.
            if (Key.Length >= KEY_LENGTH)
            {
                CompatKey = Key.Substring(0, KEY_LENGTH);
            }
            else
            {
                int append = KEY_LENGTH - Key.Length;
                CompatKey = Key + new string(AES_TOKEN[append % AES_TOKEN.Length], append);
            }

            // 待加密的明文
            byte[] bInput = Encoding.UTF8.GetBytes(Input);
            //数据重复补齐
            var padding = BLOCK_SIZE - bInput.Length % BLOCK_SIZE;
            // Padding adds 1 to BLOCK_SIZE bytes, each holding the count, as in PKCS#7. With a
            // block size of 16, 20 input bytes get 12 bytes of value 12, and 32 input bytes get a
            // whole extra block of 16s.
            var bPadding = (byte)(padding & 0xFF);

            byte[] paddingBuffer;

            // Each padding character is a single UTF-8 byte only while the count is below 128,
            // which is what lets the copy below take exactly padding bytes.
            paddingBuffer = Encoding.UTF8.GetBytes(new string((char)bPadding, padding));
            byte[] PaddedInput = new byte[bInput.Length + padding];
            Array.Copy(bInput, PaddedInput, bInput.Length);
            Array.Copy(paddingBuffer, 0, PaddedInput, bInput.Length, padding);

            //校验我们的Key是否符合规则
            byte[] bStringKey = System.Convert.FromBase64String(CompatKey + '=');
            // The fitted key plus one '=' must be valid Base64, so its length must be three more
            // than a multiple of four. It must also decode to at least 16 bytes, because those
            // first bytes double as the IV. That makes the output the same for the same key and
            // input.
            byte[] Iv = new byte[16];
            Array.Copy(bStringKey, Iv, 16);

            // An empty result means failure, since a successful result is never empty: padding
            // always adds at least one block.
            var encryptor = CreateEncryptor(bStringKey, Iv, 1, out ex);
            if (ex != null)
            {
                return "";
            }

            byte[] encData;
            // The CryptoStream is disposed before ToArray so its final block is flushed into back.
            using (var back = new System.IO.MemoryStream())
            {
                using (var cryptStreamEncr = new CryptoStream(back, encryptor, CryptoStreamMode.Write))
                {
                    cryptStreamEncr.Write(PaddedInput, 0, PaddedInput.Length);
                }
                encData = back.ToArray();
            }

            return Convert.ToBase64String(encData);
        }

        /// <summary>
        /// Builds a CBC transform with no cipher-side padding, because GetEncryptString hands in
        /// whole blocks. Setting Key overrides KeySize, so 16-, 24- or 32-byte keys work and other
        /// lengths throw. Any exception is replaced by a fixed message and a null transform.
        /// </summary>
        private static ICryptoTransform CreateEncryptor(byte[] bKey, byte[] Iv, int retryTimes, out Exception exOut)
        {
            exOut = null;
            ICryptoTransform encryptor = null;
            try
            {
                using (var Rm = new RijndaelManaged())
                {
                    //RijndaelManaged
                    Rm.KeySize = 256;
                    Rm.BlockSize = 128;
                    Rm.Padding = PaddingMode.None;//python中使用PKCS#7填充算法     
                    Rm.Mode = CipherMode.CBC;
                    Rm.Key = bKey;
                    Rm.IV = Iv;
                    // The transform does not depend on Rm, so it outlives the using block that
                    // disposes Rm.
                    encryptor = Rm.CreateEncryptor(Rm.Key, Rm.IV);
                }
            }
            catch (Exception)
            {
                exOut = new Exception("当前系统设置被修改，请重新安装雨课堂以解决此问题。");
                return null;
            }
            return encryptor;
        }

        /// <summary>
        /// Reads from the current position to the end, using a byte-order mark if there is one and
        /// UTF-8 otherwise. The reader is not disposed, so the caller's stream stays open.
        /// </summary>
        public static string StreamToString(System.IO.Stream stream)
        {
            var reader = new System.IO.StreamReader(stream);
            string result = reader.ReadToEnd();
            return result;
        }
        /// <summary>
        /// Copies from the current position onward, so a stream that has already been read to its
        /// end gives an empty array.
        /// </summary>
        public static byte[] StreamToBytes(System.IO.Stream stream)
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            stream.CopyTo(memoryStream);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Rounds half up toward positive infinity. 1.25 with one place becomes 12.5, then 13 after
        /// adding 0.5 and flooring, then 1.3. -2.5 with no places becomes -2. Zero or negative
        /// decimalPlaces round to a whole number.
        /// </summary>
        public static double RoundWithDecimalPlaces(double value, int decimalPlaces)
        {
            double k = 1;
            if (decimalPlaces > 0)
            {
                k = Math.Pow(10, decimalPlaces);
                value *= k;
            }
            value += 0.5;
            value = Math.Floor(value);
            if (k > 1)
                value /= k;
            return value;
        }

        /// <summary>
        /// Returns the MD5 digest as 32 uppercase hex characters, or null when objectAsBytes is
        /// null, since ComputeHash then throws ArgumentNullException.
        /// </summary>
        public static string ComputeHash(byte[] objectAsBytes)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            try
            {
                byte[] result = md5.ComputeHash(objectAsBytes);

                // Build the final string by converting each byte
                // into hex and appending it to a StringBuilder
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                {
                    sb.Append(result[i].ToString("X2")); //十六进制格式
                }
                // And return it
                return sb.ToString();
            }
            catch (ArgumentNullException)
            {
                //If something occurred during serialization, 
                //this method is called with a null argument. 
                return null;
            }
        }

        /// <summary>
        /// Gives one space per two units of width. The cast applies before the division, so 7.9
        /// becomes 7 and then 3 spaces, and widths below 2 give an empty string.
        /// </summary>
        public static string GetLongSpace(float width)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            int times = (int)width / 2;
            for (int i = 0; i < times; i++)
            {
                stringBuilder.Append(" ");
            }
            return stringBuilder.ToString();
        }


        /// <summary>
        /// Saves the first image of the wordprocessing file at filePath as a PNG at a fixed path.
        /// It then feeds that PNG into a new image part on the first slide of an in-memory copy of
        /// the active presentation.
        /// </summary>
        public static void Word2(string filePath)
        {
            System.IO.MemoryStream imageCopy = new System.IO.MemoryStream();
            byte[] byteArray = System.IO.File.ReadAllBytes(filePath);
            // The bytes go into an expandable MemoryStream, so the package can be opened for
            // editing without touching the file on disk.
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                memoryStream.Write(byteArray, 0, byteArray.Length);
                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(memoryStream, true))
                {
                    var body = wordDoc.MainDocumentPart.Document.InnerXml;
                    foreach (Paragraph paragraph in wordDoc.MainDocumentPart.Document.Body.Elements<Paragraph>())
                    {
                        var temp = paragraph.InnerText;
                    }

                    // Only the first image part is used; the loop breaks after saving it.
                    foreach (var img in wordDoc.MainDocumentPart.ImageParts)
                    {
                        var imagePartStream = img.GetStream();
                        imagePartStream.CopyTo(imageCopy);
                        System.Drawing.Image.FromStream(imagePartStream).Save($"{"H:\\myImage.png"}", System.Drawing.Imaging.ImageFormat.Png);
                        break;
                    }
                }
            }
            string openPath;
            // The Open XML SDK reads only the package format, so a presentation in another format
            // is first saved as a default-format copy named temp.pptx in a temporary folder.
            if (!Globals.ThisAddIn.Application.ActivePresentation.FullName.EndsWith(".pptx"))
            {
                openPath = GetTemporaryDirectory() + "\\temp.pptx";
                Globals.ThisAddIn.Application.ActivePresentation.SaveCopyAs(openPath, Ppt.PpSaveAsFileType.ppSaveAsDefault, Office.MsoTriState.msoTriStateMixed);
            }
            else
            {
                openPath = Globals.ThisAddIn.Application.ActivePresentation.FullName;
            }

            byteArray = System.IO.File.ReadAllBytes(openPath);
            // Edits land only in this MemoryStream; nothing is written back to openPath or to the
            // open presentation.
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                memoryStream.Write(byteArray, 0, byteArray.Length);
                using (PresentationDocument p2 = PresentationDocument.Open(memoryStream, true))
                {
                    var presentationPart = p2.PresentationPart;
                    if (presentationPart != null && presentationPart.Presentation != null)
                    {
                        var presentation = presentationPart.Presentation;
                        if (presentation.SlideIdList != null && presentation.SlideIdList.ChildElements.Count > 0)
                        {
                            var firstSlideId = presentation.SlideIdList.ChildElements[0];
                            string relationshipId = (firstSlideId as P.SlideId).RelationshipId;
                            DocumentFormat.OpenXml.Packaging.SlidePart slidePart = (DocumentFormat.OpenXml.Packaging.SlidePart)presentationPart.GetPartById(relationshipId);
                            // The part is attached to the slide whose id comes first in
                            // SlideIdList.
                            var imagePart = slidePart.AddImagePart(ImagePartType.Png);
                            using (var imageStream = System.IO.File.Open(@"H:\myImage.png", System.IO.FileMode.Open))
                            {
                                imagePart.FeedData(imageStream);
                            }
                        }
                    }
                    presentationPart.Presentation.Save();
                }
            }
        }

        /// <summary>
        /// Serialises every slide to text, then logs that text and its MD5 hex. Any change to slide
        /// IDs, shape counts, visible shape geometry or styling, or parsed problem fields changes
        /// the hash.
        /// </summary>
        public static void SlideHash(Ppt.Presentation pres)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (Ppt.Slide currentSlide in pres.Slides)
            {
                //把编号排除的因素2是只保证当前的shape是可见的
                //hash的因素包括1、id和shape信息2、题目信息
                sb.Append("{slideid:" + currentSlide.SlideID + ",shapecount:" + currentSlide.Shapes.Count + ",shapes:[");
                // Hidden shapes are skipped here, but they are still counted in shapecount above.
                foreach (Ppt.Shape s in currentSlide.Shapes)
                {
                    if (s.Visible == Office.MsoTriState.msoFalse)
                        continue;
                    sb.Append(GetShapeString(s));
                }
                RainProblem problem = null;
                // A slide that fails to parse is treated as having no problem, so the hash is
                // still produced.
                try
                {
                    string knowledgeName = null;
                    problem = Globals.ThisAddIn.ParseProblemSlide(currentSlide, true, ref knowledgeName);
                }
                catch { }
                if (problem != null)
                {
                    sb.Append(",problem:{problemid:" + problem.ProblemID + ",type:" + problem.Type + ",answer:" + problem.Answer + ",score:" + problem.Score + ",hasremark:" + problem.HasRemark + ",remark:" + problem.Remark);
                    switch (problem.TypeTag)
                    {
                        case "ShortAnswer":
                            break;
                        case "MultipleChoice":
                        case "MultipleChoiceMA":
                        case "Polling":
                            // All three tags are handled as MultipleChoice. Options are joined
                            // with a full-width comma, and when there are no options the title is
                            // left out as well.
                            var mc = problem as Rain.Problem.MultipleChoice;
                            if (mc.question.Options.Count > 0)
                            {
                                sb.Append(",title:" + mc.question.Title + "options:[" + mc.question.Options[0].content);
                                for (int i = 1; i < mc.question.Options.Count; i++)
                                {
                                    sb.Append("，" + mc.question.Options[i].content);
                                }
                                sb.Append("]}");
                            }
                            break;
                    }
                }
                sb.Append("]}");
            }
            string str = sb.ToString();
            Globals.ThisAddIn.log(str);
            string hash = ComputeHash(Encoding.UTF8.GetBytes(str));
            Globals.ThisAddIn.log(hash);
        }
        /// <summary>
        /// Numbers are formatted with the current culture, so the text, and therefore the hash, can
        /// differ between cultures that use another decimal separator.
        /// </summary>
        static string GetShapeString(Ppt.Shape shape)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("{left:" + shape.Left + ",top:" + shape.Top + ",width:" + shape.Width + ",height:" + shape.Height + ",zorderpostion:" + shape.ZOrderPosition + ",fill:" + GetFillString(shape.Fill) + ",glow:" + GetGlowString(shape.Glow) + ",reflection:" + GetReflectionString(shape.Reflection) + ",rotation:" + shape.Rotation + ",shadow:" + GetShadowString(shape.Shadow));
            sb.Append(@"}");
            return sb.ToString();
        }
    }
}
