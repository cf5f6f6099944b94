using System;
using System.Windows.Media.Imaging;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 牙科图片来源
    /// </summary>
    [Serializable]
    public class ToothImageSource : BaseModel
    {
        public BitmapImage BitmapImageSource { get; set; }

        public string ImgPath { get; set; }

        public byte[] Steam { get; set; }

        public int tag { get; set; }
    }
}
