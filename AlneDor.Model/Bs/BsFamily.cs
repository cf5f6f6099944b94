using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 家庭
    /// </summary>
    [Serializable]
    public class BsFamily : BaseModel
    {
        /// <summary>
        /// 地址家庭
        /// </summary>
        public string AddressHome { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 图标序号
        /// </summary>
        public int IconIndex { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperID { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 行状态
        /// </summary>
        public int RowStatus { get; set; }
    }
}
