using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 选中的项目信息
    /// </summary>
    [Serializable]
    public class uspBsItemSelectQry : BaseModel
    {
        public string Code { get; set; }
        public int GroupMainId { get; set; }
        public string ManufacturerName { get; set; }
        public int ManuId { get; set; }
        public string Name { get; set; }
        public double RetailPriceKc { get; set; }
        public string Spec { get; set; }
        public double StockPriceKc { get; set; }
        public string UnderLineKc { get; set; }
        public int UnitDiagId { get; set; }
        public string UnitDiagName { get; set; }
        public int UnitInId { get; set; }
        public string UperLineKc { get; set; }
    }
}
