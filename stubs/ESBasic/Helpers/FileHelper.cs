// 代替外部库 ESBasic 的文件帮助类：选择要打开的文件。
using System.Windows.Forms;

namespace ESBasic.Helpers
{
    /// <summary>
    /// 文件帮助
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 弹出打开文件对话框，返回所选文件；取消时返回 null
        /// </summary>
        public static string GetFileToOpen(string title)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = title;
                dlg.RestoreDirectory = true;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
            }
        }
    }
}
