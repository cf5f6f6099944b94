using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医生团队
    /// </summary>
    [Serializable]
    public class DoctorTeam : BaseModel
    {
        /// <summary>
        /// 医生团队IIS
        /// </summary>
        public string DoctorTeamIIS { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsActive { get; set; }
    }
}
