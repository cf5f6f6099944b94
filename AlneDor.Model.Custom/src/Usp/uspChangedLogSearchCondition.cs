using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 变更日志查询条件
    /// </summary>
    [Serializable]
    public class uspChangedLogSearchCondition : BaseModel
    {
        /// <summary>
        /// 功能模块（空为全部）
        /// </summary>
        public string TableDesc { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 结束日期（含当天）
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
