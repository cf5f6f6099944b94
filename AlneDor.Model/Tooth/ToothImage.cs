using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科图片
    /// </summary>
    [Serializable]
    public class ToothImage : BaseModel
    {
        public byte[] BitmapImageSource { get; set; }

        public int CaseID { get; set; }

        public DateTime ImageDate { get; set; }

        public string ImageTypePath { get; set; }

        public string ImgName { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        public int PatId { get; set; }

        public string TjCode { get; set; }

        public int TjLocationId { get; set; }

        public int ToothCaseHistoryId { get; set; }

        public int Type { get; set; }
    }
}
