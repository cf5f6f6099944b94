using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存盘点明细
    /// </summary>
    [Serializable]
    public class uspHuInventoriesDeatilQry : BaseModel
    {
        public int BalanceNum { get; set; }
        public int CheckNum { get; set; }
        public int GroupId { get; set; }
        public int InBatchId { get; set; }
        public int ItemId { get; set; }
        public int PkNum { get; set; }
        public double RetailPrice { get; set; }
        public double RetailPriceCheck { get; set; }
        public string State { get; set; }
        public int StcokNum { get; set; }
        public int StcokNumDeep { get; set; }
        public double StockPrice { get; set; }
        public double StockPriceCheck { get; set; }
        public int UnitId { get; set; }
        public string ItemName { get; set; }
        public string Spec { get; set; }
        public string UnitName { get; set; }
        public string PNo { get; set; }

        /// <summary>
        /// 盘点单编号
        /// </summary>
        public int BillId { get; set; }

        /// <summary>
        /// 是否仅系统
        /// </summary>
        public bool IsOnlyForSys { get; set; }
    }
}
