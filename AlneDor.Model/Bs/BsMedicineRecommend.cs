using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药品推荐
    /// </summary>
    [Serializable]
    public class BsMedicineRecommend : BaseModel
    {
        /// <summary>
        /// BsManufacturerID
        /// </summary>
        public int BsManufacturerID { get; set; }

        /// <summary>
        /// IsMaintain
        /// </summary>
        public bool IsMaintain { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public BsItem Item { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }
    }
}
