using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 字段修改日志（二）
    /// </summary>
    [Serializable]
    public class LogFieldChanged2 : BaseModel
    {
        /// <summary>
        /// 原值
        /// </summary>
        public string OldValue { get; set; }

        /// <summary>
        /// 操作员内容
        /// </summary>
        public string OperContent { get; set; }

        /// <summary>
        /// 操作员日期
        /// </summary>
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperName { get; set; }

        /// <summary>
        /// 表描述
        /// </summary>
        public string TableDesc { get; set; }
    }
}
