using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医生排班挂号类别
    /// </summary>
    [Serializable]
    public class BsDocRegType : BaseModel
    {
        /// <summary>
        /// 医生
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 限制数量
        /// </summary>
        public int LimitNum { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public int ModiOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 挂号类型
        /// </summary>
        public int RegTypeId { get; set; }

        /// <summary>
        /// 时间时段
        /// </summary>
        public int TimeSpanId { get; set; }

        /// <summary>
        /// 星期天
        /// </summary>
        public int WeekDay { get; set; }
    }
}
