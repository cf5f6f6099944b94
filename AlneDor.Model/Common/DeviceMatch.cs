using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 设备屏幕参数
    /// </summary>
    [Serializable]
    public class DeviceMatch : BaseModel
    {
        /// <summary>
        /// 屏幕身高
        /// </summary>
        public int ScreenHeight { get; set; }

        /// <summary>
        /// 屏幕宽度
        /// </summary>
        public int ScreenWidth { get; set; }
    }
}
