using System.Diagnostics;
using System.IO;

namespace CopyFolderFile
{
    /// <summary>
    /// 更新程序：主程序下载完新版本后以 COPY "临时目录" "程序目录" "主程序路径" 启动本程序（见 049 UpdaterProcess）；
    /// 结束运行中的主程序并等它退出，把临时目录的文件（含子目录）复制到程序目录，再启动主程序
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args[0] != "COPY")
                return;
            string fromDir = args[1];
            string toDir = args[2];
            string appFileName = args[3];

            // 运行中的主程序的文件不能覆盖：结束它，等它退出
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(appFileName)))
            {
                process.Kill();
                process.WaitForExit();
            }

            // 临时目录的文件按其相对路径复制到程序目录
            foreach (string file in Directory.GetFiles(fromDir, "*", SearchOption.AllDirectories))
            {
                string toFile = toDir + file.Substring(fromDir.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(toFile));
                File.Copy(file, toFile, true);
            }

            // 重新启动主程序
            Process.Start(appFileName);
        }
    }
}
