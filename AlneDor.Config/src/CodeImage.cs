using System.Drawing;
using ZXing;
using ZXing.Common;

namespace AlneDor.Config
{
    /// <summary>
    /// 二维码图片
    /// </summary>
    public static class QRCode
    {
        /// <summary>
        /// 生成二维码
        /// </summary>
        public static Bitmap CreateQuickMark(string content, int width, int height)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions { Width = width, Height = height, Margin = 1 }
            };
            writer.Options.Hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            return writer.Write(content);
        }
    }

    /// <summary>
    /// EAN-13条形码图片
    /// </summary>
    public static class ENA13Code
    {
        /// <summary>
        /// 生成条形码
        /// </summary>
        public static Bitmap CreateBarCode(string code, int width, int height)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.EAN_13,
                Options = new EncodingOptions { Width = width, Height = height, Margin = 1 }
            };
            return writer.Write(code);
        }
    }
}
