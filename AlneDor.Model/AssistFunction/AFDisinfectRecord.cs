using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 消毒记录
    /// </summary>
    [Serializable]
    public class AFDisinfectRecord : BaseModel
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int SequenceNo { get; set; }

        /// <summary>
        /// 消毒内容
        /// </summary>
        public string DisinfectContent { get; set; }

        /// <summary>
        /// 消毒方法
        /// </summary>
        public int DisinfectMethodId { get; set; }

        /// <summary>
        /// 消毒时间
        /// </summary>
        public DateTime DisinfectTime { get; set; }

        /// <summary>
        /// 消毒类别
        /// </summary>
        public int DisinfectTypeId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }
    }
}
