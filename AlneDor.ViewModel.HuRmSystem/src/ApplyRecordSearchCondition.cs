using System;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 耗材申领记录查询条件
    /// </summary>
    public class ApplyRecordSearchCondition
    {
        /// <summary>
        /// 发生开始时间
        /// </summary>
        public DateTime HappenTimeBegin { get; set; }
        /// <summary>
        /// 发生结束时间
        /// </summary>
        public DateTime HappenTimeEnd { get; set; }
        /// <summary>
        /// 操作员Id
        /// </summary>
        public int OperId { get; set; }
        /// <summary>
        /// 物资ID
        /// </summary>
        public int ItemId { get; set; }
        /// <summary>
        /// 科室ID
        /// </summary>
        public int LocationId { get; set; }
        /// <summary>
        /// 库房ID
        /// </summary>
        public int HouseId { get; set; }
    }
}
