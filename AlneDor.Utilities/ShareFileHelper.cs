using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 共享目录（内网共享文件夹）中的文件
    /// </summary>
    public static class ShareFileHelper
    {
        /// <summary>
        /// 目录下（含子目录）的全部文件，目录不存在时为空列表
        /// </summary>
        public static List<FileInfo> GetFileList(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                return new List<FileInfo>();
            return new DirectoryInfo(path).GetFiles("*", SearchOption.AllDirectories).ToList();
        }

        /// <summary>
        /// 目录下（含子目录）名为“姓名-性别-…”的病人文件（同 GetFileSystemList，性别为空时只比姓名）
        /// </summary>
        public static List<FileInfo> GetFileList(string path, string patName, string sex)
        {
            return GetFileList(path).Where(t => { string[] parts = t.Name.Split('-'); return parts[0] == patName && (string.IsNullOrEmpty(sex) || (parts.Length > 1 && parts[1] == sex)); }).ToList();
        }

        /// <summary>
        /// 把源目录中的文件复制到目标目录（覆盖同名文件），目标目录不存在时先建
        /// </summary>
        public static void CopyFile(string sourceDir, string targetDir, string fileName)
        {
            if (!Directory.Exists(targetDir))
                Directory.CreateDirectory(targetDir);
            File.Copy(Path.Combine(sourceDir, fileName), Path.Combine(targetDir, fileName), true);
        }

        /// <summary>
        /// 以共享目录的账号访问共享目录
        /// </summary>
        public static class Authentication
        {
            private const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
            private const int LOGON32_PROVIDER_WINNT50 = 3;

            private static WindowsImpersonationContext _impersonationContext;

            [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

            [DllImport("kernel32.dll", SetLastError = true)]
            private static extern bool CloseHandle(IntPtr handle);

            /// <summary>
            /// 以给定账号模拟当前线程的网络身份，之后对共享目录的访问用此账号（域取共享路径的主机名）。
            /// 非 Windows 系统没有这种登录，共享目录按本机文件访问，直接返回 true。
            /// </summary>
            public static bool impersonateValidUser(string userName, string sharePath, string password)
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return true;
                string domain = GetHost(sharePath);
                IntPtr token;
                if (!LogonUser(userName, domain, password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out token))
                    return false;
                try
                {
                    if (_impersonationContext != null)
                        _impersonationContext.Undo();
                    _impersonationContext = new WindowsIdentity(token).Impersonate();
                    return true;
                }
                finally
                {
                    CloseHandle(token);
                }
            }

            /// <summary>
            /// UNC 路径（\\主机\共享）的主机名，不是 UNC 路径时为 "."
            /// </summary>
            private static string GetHost(string sharePath)
            {
                if (string.IsNullOrEmpty(sharePath) || !sharePath.StartsWith(@"\\"))
                    return ".";
                string rest = sharePath.Substring(2);
                int end = rest.IndexOf('\\');
                return end < 0 ? rest : rest.Substring(0, end);
            }
        }
    }
}
