// Stands in for MessagingToolkit.QRCode's QRCodeEncoder, which no registry serves; the encoding
// is handed on to the QRCoder package.
using System.Drawing;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { BYTE }

        public enum ERROR_CORRECTION { L, M, Q, H }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }
        public int QRCodeScale { get; set; }

        /// <summary>
        /// Returns the QR code of the text as UTF-8 bytes, black on white, QRCodeScale pixels per
        /// module and without a quiet zone, at 96 dpi as a new bitmap has on Windows (Mono's has 0,
        /// which SetResolution refuses).
        /// </summary>
        public Bitmap Encode(string content)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, (QRCodeGenerator.ECCLevel)QRCodeErrorCorrect, true))
            using (QRCoder.QRCode code = new QRCoder.QRCode(data))
            {
                Bitmap bitmap = code.GetGraphic(QRCodeScale, Color.Black, Color.White, false);
                // A new Bitmap under Mono carries 0 dpi, which SetResolution on a copy of it
                // refuses; the encoder's bitmaps carry the screen's 96 dpi.
                bitmap.SetResolution(96, 96);
                return bitmap;
            }
        }
    }
}
