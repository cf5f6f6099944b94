using System.IO;
using System.IO.Compression;

namespace AlneDor.Main
{
    /// <summary>
    /// 压缩包解压（更新窗口解压下载的补丁包）
    /// </summary>
    public interface IZip
    {
        /// <summary>
        /// 把压缩包解到目录中，同名文件覆盖
        /// </summary>
        void ExtractZipFile(string zipFile, string targetDir);
    }

    /// <summary>
    /// zip 格式的压缩包解压
    /// </summary>
    public class Zip : IZip
    {
        public void ExtractZipFile(string zipFile, string targetDir)
        {
            string basePath = Path.GetFullPath(targetDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string path = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                    // 不解出目录之外的条目
                    if (!path.StartsWith(basePath))
                        continue;
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                }
            }
        }
    }
}
