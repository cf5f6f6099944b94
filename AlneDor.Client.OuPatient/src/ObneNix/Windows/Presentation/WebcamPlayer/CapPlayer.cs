using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ObneNix.Windows.Presentation.WebcamPlayer
{
    /// <summary>
    /// 摄像头画面；显示设备送来的当前画面
    /// </summary>
    public class CapPlayer : Image
    {
        /// <summary>
        /// 采集设备
        /// </summary>
        public CapDevice Device { get; set; }

        /// <summary>
        /// 当前画面
        /// </summary>
        public BitmapSource CurrentBitmap
        {
            get { return Source as BitmapSource; }
        }

        /// <summary>
        /// 当前画面（左右翻转）
        /// </summary>
        public BitmapSource CurrentBitmapReverse
        {
            get
            {
                BitmapSource bitmap = CurrentBitmap;
                if (bitmap == null)
                    return null;
                return new TransformedBitmap(bitmap, new System.Windows.Media.ScaleTransform(-1, 1));
            }
        }
    }
}
