using System.IO;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 服务端文件操作
    /// </summary>
    /// <remarks>
    /// 客户端用的同名类是 AlneDor.Config.Common.FileHelper；客户端代码常同时引用两个命名空间，
    /// 所以本类只对服务程序集可见，免得客户端的 FileHelper 有歧义。
    /// </remarks>
    internal static class FileHelper
    {
        /// <summary>
        /// 把源目录下的全部文件和子目录复制到目标目录（覆盖同名文件），目标目录不存在时先建
        /// </summary>
        public static void CopyFloderFile(string sourcePath, string targetPath)
        {
            if (!Directory.Exists(targetPath))
                Directory.CreateDirectory(targetPath);
            foreach (string file in Directory.GetFiles(sourcePath))
                File.Copy(file, Path.Combine(targetPath, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(sourcePath))
                CopyFloderFile(dir, Path.Combine(targetPath, Path.GetFileName(dir)));
        }
    }
}
