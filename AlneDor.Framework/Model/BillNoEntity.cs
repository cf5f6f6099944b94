using System;

namespace AlneDor.Framework.Model
{
    /// <summary>
    /// 单据号生成配置（表 BillNoEntity）
    /// </summary>
    [Serializable]
    public class BillNoEntity
    {
        public int ID { get; set; }

        /// <summary>
        /// 单据号配置代码
        /// </summary>
        public string BillNoCode { get; set; }

        /// <summary>
        /// 生成规则，如 [YYYY][MM][DD][SEQ5]
        /// </summary>
        public string Rule { get; set; }

        /// <summary>
        /// 序号重置周期
        /// </summary>
        public int Rreq { get; set; }

        /// <summary>
        /// 是否随机生成（1 是）
        /// </summary>
        public int IsRnd { get; set; }

        /// <summary>
        /// 最后序号；小于 0 时停用此配置
        /// </summary>
        public long LastNum { get; set; }
    }
}
