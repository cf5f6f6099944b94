// 代替外部库 Telemedicine 的文件帮助类：聊天内容中的图片与本地临时目录（程序目录下 temp）之间的读写。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace Telemedicine
{
    /// <summary>
    /// 聊天图片和文件列表的帮助方法
    /// </summary>
    public static class FileHelper
    {
        private static readonly Regex ImgSrc = new Regex("(<img[^>]*?src\\s*=\\s*[\"'])([^\"']*)([\"'])", RegexOptions.IgnoreCase);

        /// <summary>
        /// 聊天图片的临时目录
        /// </summary>
        private static string TempPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp"); }
        }

        /// <summary>
        /// 目录下的文件；目录不存在时为空
        /// </summary>
        public static List<FileInfo> GetFileList(string path)
        {
            if (!Directory.Exists(path)) return new List<FileInfo>();
            return new DirectoryInfo(path).GetFiles().ToList();
        }

        /// <summary>
        /// HTML 中所有图片的地址
        /// </summary>
        public static string[] GetHtmlImageUrlList(string html)
        {
            return ImgSrc.Matches(html).Cast<Match>().Select(m => m.Groups[2].Value).ToArray();
        }

        /// <summary>
        /// 读出临时目录中这些图片的内容
        /// </summary>
        public static List<byte[]> GetImageArr(string[] imageUrls)
        {
            return imageUrls.Select(url => File.ReadAllBytes(Path.Combine(TempPath, Path.GetFileName(url)))).ToList();
        }

        /// <summary>
        /// 把 HTML 中图片地址改为 path 下的同名文件
        /// </summary>
        public static string ReplaceImgURL(string html, string path)
        {
            return ImgSrc.Replace(html, m => m.Groups[1].Value + path + Path.GetFileName(m.Groups[2].Value) + m.Groups[3].Value);
        }

        /// <summary>
        /// 把收到的图片内容存入临时目录
        /// </summary>
        public static void SaveContractImage(List<byte[]> images, string[] imageUrls)
        {
            Directory.CreateDirectory(TempPath);
            for (int i = 0; i < imageUrls.Length && i < images.Count; i++)
                File.WriteAllBytes(Path.Combine(TempPath, Path.GetFileName(imageUrls[i])), images[i]);
        }

        /// <summary>
        /// 图片存为 PNG 文件
        /// </summary>
        public static void SaveImage(BitmapSource image, string fileName)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
                encoder.Save(fs);
        }
    }
}
