using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊服务明细
    /// </summary>
    [Serializable]
    public class OuServiceDtl : BaseModel
    {
        /// <summary>
        /// Bs项目编号
        /// </summary>
        public int BsItemId { get; set; }

        /// <summary>
        /// 门诊就诊信息编号
        /// </summary>
        public int OuHosInfoId { get; set; }

        /// <summary>
        /// 门诊服务编号
        /// </summary>
        public int OuServiceId { get; set; }
    }
}
