using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检科室项目
    /// </summary>
    [Serializable]
    public class BsTjLocationItem : BaseModel
    {
        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 体检项目编码
        /// </summary>
        public string TjItemCode { get; set; }

        /// <summary>
        /// 体检诊所
        /// </summary>
        public int TjLocationID { get; set; }
    }
}
