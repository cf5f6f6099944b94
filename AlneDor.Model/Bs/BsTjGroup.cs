using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检组合
    /// </summary>
    [Serializable]
    public class BsTjGroup : BaseModel
    {
        /// <summary>
        /// 组编码
        /// </summary>
        public string GroupCode { get; set; }

        /// <summary>
        /// 组项目编码
        /// </summary>
        public string GroupItemCode { get; set; }

        /// <summary>
        /// 组项目性别
        /// </summary>
        public string GroupItemGender { get; set; }

        /// <summary>
        /// 组项目名称
        /// </summary>
        public string GroupItemName { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 叠加价格
        /// </summary>
        public double OverlayPrice { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string sex { get; set; }

        /// <summary>
        /// 标题项目编码
        /// </summary>
        public int TitleItemCode { get; set; }

        /// <summary>
        /// 标题项目名称
        /// </summary>
        public string TitleItemName { get; set; }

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
