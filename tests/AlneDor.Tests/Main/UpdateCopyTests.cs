using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 更新程序 CopyFolderFile.exe：更新窗口（UpdaterProcess）下载完新版本后以同样的参数启动它，
    /// 临时目录的文件（含子目录）复制到程序目录，再启动主程序（这里的主程序是记下自己被启动的脚本：Mono 下没有 WPF）
    /// </summary>
    public class UpdateCopyTests
    {
        [Fact]
        public void TheDownloadedFilesReplaceTheProgramFolderAndTheProgramStartsAgain()
        {
            string appDir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            string appDirUpdate = Path.Combine(appDir, "AlneDor.AutoUpdateTemp");
            string AppFileName = Path.Combine(appDir, "AlneDor.Main.exe");
            Directory.CreateDirectory(Path.Combine(appDirUpdate, "Plugins"));
            File.WriteAllText(Path.Combine(appDir, "a.dll"), "旧版");
            File.WriteAllText(Path.Combine(appDirUpdate, "a.dll"), "新版");
            File.WriteAllText(Path.Combine(appDirUpdate, "Plugins", "b.dll"), "子目录");
            File.WriteAllText(AppFileName, "#!/bin/sh\ntouch \"$0.started\"\n");
            Process.Start("chmod", "+x \"" + AppFileName + "\"").WaitForExit();

            // 与更新窗口相同的启动方式与参数
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CopyFolderFile.exe"));
            psi.UseShellExecute = true;
            psi.WorkingDirectory = appDir;
            psi.Arguments = string.Format("COPY \"{0}\" \"{1}\" \"{2}\"", appDirUpdate, appDir, AppFileName);
            using (Process copy = Process.Start(psi))
                Assert.True(copy.WaitForExit(60000));

            Assert.Equal("新版", File.ReadAllText(Path.Combine(appDir, "a.dll")));
            Assert.Equal("子目录", File.ReadAllText(Path.Combine(appDir, "Plugins", "b.dll")));
            for (int i = 0; i < 50 && !File.Exists(AppFileName + ".started"); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(AppFileName + ".started"), "主程序没有重新启动");
            Directory.Delete(appDir, true);
        }
    }
}
