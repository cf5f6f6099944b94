using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 数据分析查询条件
    /// </summary>
    [Serializable]
    public class DataAnalysisQuery : BaseModel
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime ExecutionTime { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime NowTime { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public string index { get; set; }
    }
}
