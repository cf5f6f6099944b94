using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检结果图片
    /// </summary>
    [Serializable]
    public class TjResultImage : BaseModel
    {
        public byte[] Image { get; set; }

        public string ImgName { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        public int OuRecipeDtlID { get; set; }

        public int PatID { get; set; }
    }
}
