using Microsoft.Win32;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 系统维护界面公用的操作
    /// </summary>
    public static class SystemCommon
    {
        /// <summary>
        /// 选择要上传的图片（param 为双击的图片控件），返回图片文件的完整路径；取消时为null
        /// </summary>
        public static string UpLoadPhoto(object param)
        {
            OpenFileDialog dialog = FileHelper.OpenFile("图片文件|*.jpg;*.jpeg;*.png;*.bmp;*.gif", "选择图片", false);
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
