using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 入出库明细
    /// </summary>
    [Serializable]
    public class uspInOutDtl : BaseModel
    {
        public int ItemId { get; set; }
        public double TotalPrice { get; set; }
        public double TotalRetail { get; set; }
    }
}
