using AlneDor.Config.Common;
using Microsoft.Win32;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 图片帮助
    /// </summary>
    public static class ImagineHelper
    {
        /// <summary>
        /// 选择一张图片，返回文件名；未选择时为null
        /// </summary>
        public static string UpPhoto(object parameter)
        {
            OpenFileDialog dialog = FileHelper.OpenFile("Image files(*.jpg,*.png,*.bmp)|*.jpg;*.png;*.bmp", "系统", false);
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
