using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存下限预警查询结果
    /// </summary>
    [Serializable]
    public class uspHuStoreUnderLineWarningQry : BaseModel
    {
        public int CompId { get; set; }
        public int GroupId { get; set; }
        public bool IsOnlyForSys { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string Memo { get; set; }
        public bool Selected { get; set; }
        public string Spec { get; set; }
        public int Status { get; set; }
        public double StockNum { get; set; }
        public double UnderLineKc { get; set; }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
        public double UperLineKc { get; set; }
    }
}
