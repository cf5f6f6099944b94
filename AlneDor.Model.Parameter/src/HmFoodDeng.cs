using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 健康管理饮食登记
    /// </summary>
    [Serializable]
    public class HmFoodDeng : BaseModel
    {
        /// <summary>
        /// 顾问编号
        /// </summary>
        public int AdviserId { get; set; }

        /// <summary>
        /// 最后操作员日期
        /// </summary>
        public DateTime LastOperDate { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperName { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }
    }
}
