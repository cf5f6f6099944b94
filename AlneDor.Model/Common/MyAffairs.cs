using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 我的事务
    /// </summary>
    [Serializable]
    public class MyAffairs : BaseModel
    {
        /// <summary>
        /// Affair时间
        /// </summary>
        public DateTime AffairTime { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public bool LsState { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperID { get; set; }

        /// <summary>
        /// 提醒用户编号
        /// </summary>
        public int RemindUserID { get; set; }

        /// <summary>
        /// 提醒用户名称
        /// </summary>
        public string RemindUserName { get; set; }
    }
}
