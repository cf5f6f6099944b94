using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 远程培训报名人员
    /// </summary>
    [Serializable]
    public class RtApplyPerson : BaseModel
    {
        /// <summary>
        /// 人员（用户）
        /// </summary>
        public int PersonID { get; set; }

        /// <summary>
        /// 机构
        /// </summary>
        public int DeptID { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 报名时间
        /// </summary>
        public DateTime ApplyTime { get; set; }
    }
}
