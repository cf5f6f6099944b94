using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存日志按批次和业务类型汇总
    /// </summary>
    [Serializable]
    public class uspHuStoreLogBatchActtypeSumQry : BaseModel
    {
        public int lsacttype { get; set; }
        public double TotalRetail { get; set; }
    }
}
