using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Win32;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 文件、图片与本地下载记录（XML）的读写
    /// </summary>
    public static class FileHelper
    {
        static readonly Dictionary<string, XDocument> xmlFiles = new Dictionary<string, XDocument>();

        #region 文件

        /// <summary>
        /// 文件所在的目录不存在时建立
        /// </summary>
        public static void CreatePath(string path)
        {
            string folder = Path.GetDirectoryName(path);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// 删除目录下的文件
        /// </summary>
        public static void DeleteFiles(string path)
        {
            if (!Directory.Exists(path))
                return;
            foreach (string file in Directory.GetFiles(path))
                File.Delete(file);
        }

        /// <summary>
        /// 目录下的文件，目录不存在时为空
        /// </summary>
        public static List<FileInfo> GetFileList(string path)
        {
            if (!Directory.Exists(path))
                return new List<FileInfo>();
            return new DirectoryInfo(path).GetFiles().ToList();
        }

        /// <summary>
        /// 读文件内容，文件不存在时为null
        /// </summary>
        public static byte[] FileContentToByteArray(string fileName)
        {
            return File.Exists(fileName) ? File.ReadAllBytes(fileName) : null;
        }

        /// <summary>
        /// 选择文本文件并打开读取，未选择时为null
        /// </summary>
        public static StreamReader ReadTextFile(string title)
        {
            OpenFileDialog dialog = OpenFile("文本文件(*.txt)|*.txt", title, false);
            return dialog.ShowDialog() == true ? new StreamReader(dialog.FileName, System.Text.Encoding.Default) : null;
        }

        /// <summary>
        /// 打开文件对话框（未显示）
        /// </summary>
        public static OpenFileDialog OpenFile(string filter, string title, bool multiselect)
        {
            return new OpenFileDialog { Filter = filter, Title = title, Multiselect = multiselect, RestoreDirectory = true };
        }

        #endregion

        #region 图片

        /// <summary>
        /// 字节转图片，无内容时为null
        /// </summary>
        public static BitmapImage ByteArrayToBitmapImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            return image;
        }

        /// <summary>
        /// 图片文件转图片，文件不存在时为null
        /// </summary>
        public static BitmapImage ByteArrayToBitmapImage(string fileName)
        {
            return ByteArrayToBitmapImage(FileContentToByteArray(fileName));
        }

        /// <summary>
        /// 图片转字节（PNG）
        /// </summary>
        public static byte[] BitmapImageToByteArray(BitmapSource image)
        {
            if (image == null)
                return null;
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// GDI图片转WPF图片
        /// </summary>
        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return ByteArrayToBitmapImage(stream.ToArray());
            }
        }

        /// <summary>
        /// 保存图片为JPEG文件
        /// </summary>
        public static void SaveImageFile(BitmapSource image, string fileName)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
                encoder.Save(stream);
        }

        #endregion

        #region 本地下载记录

        /// <summary>
        /// 下载记录文件（localPath下的fileName.xml）中的elementName元素，文件不存在时为null
        /// </summary>
        public static IEnumerable<XElement> GetXmlElement(string serverPath, string fileName, string elementName, string localPath)
        {
            string file = Path.Combine(localPath, fileName + ".xml");
            lock (xmlFiles)
            {
                XDocument doc;
                if (!xmlFiles.TryGetValue(file, out doc))
                {
                    if (!File.Exists(file))
                        return null;
                    doc = XDocument.Load(file);
                    xmlFiles[file] = doc;
                }
                return doc.Descendants(elementName);
            }
        }

        /// <summary>
        /// 保存下载记录文件（name的最后一段为文件名）
        /// </summary>
        public static void SaveXmlFile(string name, string localPath)
        {
            string file = Path.Combine(localPath, name.Split('\\', '/').Last() + ".xml");
            lock (xmlFiles)
            {
                XDocument doc;
                if (xmlFiles.TryGetValue(file, out doc))
                    doc.Save(file);
            }
        }

        #endregion
    }
}
