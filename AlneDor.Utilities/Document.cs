using System.IO;
using System.Text;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 文件与目录操作
    /// </summary>
    public class Document
    {
        /// <summary>
        /// 把文本追加到日志文件（UTF-8），目录不存在时先建
        /// </summary>
        public void SaveLog(string content, string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.AppendAllText(filePath, content, Encoding.UTF8);
        }

        /// <summary>
        /// 删除目录及其中全部文件（目录不存在时不做事）
        /// </summary>
        public static void DeleteFolder(string dir)
        {
            if (!Directory.Exists(dir))
                return;
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// 字节内容写入文件（覆盖已有文件）
        /// </summary>
        public static void ByteStreamToFile(string filePath, byte[] content)
        {
            File.WriteAllBytes(filePath, content ?? new byte[0]);
        }
    }
}
