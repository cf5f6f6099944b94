using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 请领单查询
    /// </summary>
    [Serializable]
    public class QSBillInfoQry : BaseModel
    {
        public string ItemCode { get; set; }

        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public string ManufactureryName { get; set; }

        public int ManuId { get; set; }

        public string Spec { get; set; }

        public string UnderLineKc { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public string UperLineKc { get; set; }

        public double DrugNum { get; set; }

        public double RetailPrice { get; set; }

        public double StockPrice { get; set; }

        public double TotalPrice { get; set; }

        public double TotalRetail { get; set; }
    }
}
