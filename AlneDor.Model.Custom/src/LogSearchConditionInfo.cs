using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存日志查询条件
    /// </summary>
    [Serializable]
    public class LogSearchConditionInfo : BaseModel
    {
        /// <summary>
        /// 业务类型
        /// </summary>
        public int ActType { get; set; }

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
        /// 项目编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// P号
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// 诊室编号
        /// </summary>
        public int RoomId { get; set; }
    }
}
