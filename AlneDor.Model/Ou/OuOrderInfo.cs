using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊订单信息
    /// </summary>
    [Serializable]
    public class OuOrderInfo : BaseModel
    {
        /// <summary>
        /// Area编号
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 顺序Live
        /// </summary>
        public int OrderLive { get; set; }

        /// <summary>
        /// 顺序开始
        /// </summary>
        public int OrderStart { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName { get; set; }

        /// <summary>
        /// 实付开始
        /// </summary>
        public double PayStart { get; set; }

        /// <summary>
        /// 实付方式
        /// </summary>
        public int PayWay { get; set; }

        /// <summary>
        /// Province编号
        /// </summary>
        public int ProvinceId { get; set; }

        /// <summary>
        /// Region编号
        /// </summary>
        public int RegionId { get; set; }

        /// <summary>
        /// 服务时间
        /// </summary>
        public DateTime ServiceTime { get; set; }

        /// <summary>
        /// 性别名称
        /// </summary>
        public string SexName { get; set; }
    }
}
