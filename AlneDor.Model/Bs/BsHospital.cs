using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医院
    /// </summary>
    [Serializable]
    public class BsHospital : BaseModel
    {
        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 诊所纬度
        /// </summary>
        public string ClinicLat { get; set; }

        /// <summary>
        /// 诊所经度
        /// </summary>
        public string ClinicLng { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 标志图标
        /// </summary>
        public string LogoIcon { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 剩余可预约次数少于此数时提醒
        /// </summary>
        public int ThresholdToRemindSurplusClinic { get; set; }

        /// <summary>
        /// 用户
        /// </summary>
        public int UserId { get; set; }
    }
}
