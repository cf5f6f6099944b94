using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 比例折扣
    /// </summary>
    [Serializable]
    public class BsScaleDiscount : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 比例类型
        /// </summary>
        public int ScaleType { get; set; }
    }
}
