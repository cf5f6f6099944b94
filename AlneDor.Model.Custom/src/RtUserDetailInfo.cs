using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 远程培训用户明细
    /// </summary>
    [Serializable]
    public class RtUserDetailInfo : BaseModel
    {
        /// <summary>
        /// 用户
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 机构
        /// </summary>
        public int DepartID { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// 简介
        /// </summary>
        public string Introduce { get; set; }

        /// <summary>
        /// 是否教师
        /// </summary>
        public bool IsTeacher { get; set; }

        /// <summary>
        /// 职称
        /// </summary>
        public string JobTitile { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 照片
        /// </summary>
        public byte[] Photo { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }
    }
}
