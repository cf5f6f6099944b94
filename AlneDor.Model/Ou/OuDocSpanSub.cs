using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医生排班时段
    /// </summary>
    [Serializable]
    public class OuDocSpanSub : BaseModel
    {
        /// <summary>
        /// 时段限制号
        /// </summary>
        public double SPANLimitNum { get; set; }

        /// <summary>
        /// 子限制号
        /// </summary>
        public int SubLimitNum { get; set; }

        /// <summary>
        /// 时间时段子编号
        /// </summary>
        public int TimeSPANSubID { get; set; }

        /// <summary>
        /// 医生周排班编号（BsDocRegType）
        /// </summary>
        public int WEEKPlanID { get; set; }
    }
}
