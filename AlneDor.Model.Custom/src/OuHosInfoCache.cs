using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 就诊信息缓存
    /// </summary>
    [Serializable]
    public class OuHosInfoCache : BaseModel
    {
        /// <summary>
        /// 预约电话
        /// </summary>
        public string BookingTel { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 门诊挂号号
        /// </summary>
        public string MzRegNo { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName { get; set; }

        /// <summary>
        /// 拼音码编码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 挂号年龄
        /// </summary>
        public string RegAge { get; set; }

        /// <summary>
        /// 挂号时间
        /// </summary>
        public DateTime RegTime { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 五笔码编码
        /// </summary>
        public string WbCode { get; set; }
    }
}
