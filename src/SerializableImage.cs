/*
 * Wraps an image so JSON serialization carries it as a base64 PNG string. Image and Str share one
 * cache: setting Image drops the cached string, and reading Str encodes on demand. Setting Str
 * decodes at once and keeps the string only if decoding succeeded.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rain
{
    public class SerializableImage
    {
        string _str = null;
        Image _image = null;
        [Newtonsoft.Json.JsonIgnore]
        public Image Image
        {
            get { return this._image; }
            set
            {
                this._image = value;
                this._str = null;
            }
        }

        public string Str
        {
            get
            {
                // Encodes only when no string is cached. If encoding throws, Str returns null and
                // the next read tries again.
                if (string.IsNullOrEmpty(this._str) && this._image != null)
                {
                    try
                    {
                        this._str = ToBase64String(this._image, ImageFormat.Png);
                    }
                    catch { }
                }
                return this._str;
            }
            set
            {
                // An invalid base64 string or undecodable image data leaves both fields null, so a
                // bad value is not passed on.
                if (!string.IsNullOrEmpty(value))
                {
                    this._image = FromBase64String(value);
                    if (this._image != null)
                    {
                        this._str = value;
                    }
                    else
                    {
                        this._str = null;
                    }
                }
                else
                {
                    this._image = null;
                    this._str = null;
                }
            }
        }

        public SerializableImage()
        {
            this._str = null;
            this._image = null;
        }

        /// <summary>
        /// A null image yields an empty string, which Str treats as nothing cached.
        /// </summary>
        static string ToBase64String(Image img, System.Drawing.Imaging.ImageFormat format)
        {
            if (img != null)
            {
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    img.Save(memoryStream, format);
                    return Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            else
            {
                return string.Empty;
            }
        }

        static Image FromBase64String(string base64Str)
        {
            Image image = null;
            // The stream stays open for the lifetime of the image, as GDI+ reads from it lazily.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            {
                // Bad base64 or unrecognised image data makes this return null instead of
                // throwing.
                try
                {
                    byte[] buffer = Convert.FromBase64String(base64Str);
                    memoryStream.Write(buffer, 0, buffer.Length);
                    memoryStream.Position = 0;
                    image = Image.FromStream(memoryStream);
                }
                catch (Exception e)
                {

                }
            }
            return image;
        }
    }


}
