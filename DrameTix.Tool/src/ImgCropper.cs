/*
 * Crops a region chosen on a scaled preview of an image and renders it as a 100×100 PNG.
 * ProcessRequest reads the region and preview size from the request, and ResetImg maps them onto
 * the pixels of the original file.
 */
using System;
using System.Web;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace DrameTix.Tool
{
    /// <summary>
    /// 裁切图片为100x100并输出
    /// </summary>
    public class ImgCropper
    {
        /// <summary>
        /// 方法用于等比缩放原始图片 并裁切为 100*100
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            string path = Convert.ToString(context.Request["p"]);
            // Missing parameters convert to 0, and a pw or ph of 0 makes ResetImg divide by zero.
            int x = Convert.ToInt32(context.Request["x"]);
            int y = Convert.ToInt32(context.Request["y"]);
            int cropwidth = Convert.ToInt32(context.Request["w"]);
            int cropheigth = Convert.ToInt32(context.Request["h"]);
            int picwidth = Convert.ToInt32(context.Request["pw"]);
            int picheigth = Convert.ToInt32(context.Request["ph"]);
            context.Response.ContentType = "image/png";
            // WriteTo copies the whole buffer no matter where Save left the stream position.
            ResetImg(HttpContext.Current.Server.MapPath(path), picwidth, picheigth, x, y, cropwidth, cropheigth).WriteTo(context.Response.OutputStream);
        }
        public MemoryStream ResetImg(string ImgFile, int PicWidth, int PicHeight, int PointX, int PointY, int CutWidth, int CutHeight)
        {
            using (System.Drawing.Image bitmap = System.Drawing.Image.FromFile(ImgFile))
            using (Bitmap outputBitmap = new Bitmap(100, 100, PixelFormat.Format24bppRgb))
            using (Graphics tmpgraphics = Graphics.FromImage(outputBitmap))
            {
                // Preview coordinates are scaled by original size over preview size, multiplying
                // first: an 800-pixel-wide file shown at 400 turns x=50 and w=200 into 100 and
                // 400; the region is stretched to 100×100.
                tmpgraphics.DrawImage(bitmap, new Rectangle(0, 0, 100, 100), PointX * bitmap.Width / PicWidth, PointY * bitmap.Height / PicHeight, CutWidth * bitmap.Width / PicWidth, CutHeight * bitmap.Height / PicHeight, GraphicsUnit.Pixel);
                MemoryStream sourceMs = new MemoryStream();
                outputBitmap.Save(sourceMs, ImageFormat.Png);
                // The caller owns the returned stream.
                return sourceMs;
            }
        }
    }
}
