using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出入库明细查询条件
    /// </summary>
    [Serializable]
    public class InOutDtlSearchConditionInfo : BaseModel
    {
        /// <summary>
        /// 供应商编号
        /// </summary>
        public int CompId { get; set; }

        /// <summary>
        /// 发生时间开始
        /// </summary>
        public DateTime HappenTimeBegin { get; set; }

        /// <summary>
        /// 发生时间结束
        /// </summary>
        public DateTime HappenTimeEnd { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 是否出
        /// </summary>
        public bool IsOut { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }
    }
}
