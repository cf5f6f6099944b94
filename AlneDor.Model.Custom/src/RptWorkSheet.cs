using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 工作单报表
    /// </summary>
    [Serializable]
    public class RptWorkSheet : BaseModel
    {
        public double Amount { get; set; }

        public string LeftBottonTooth { get; set; }

        public string LeftTopTooth { get; set; }

        public double PriceIn { get; set; }

        public string RightBottonTooth { get; set; }

        public string RightTopTooth { get; set; }

        public string ToothPosition { get; set; }

        public int TotalAmount { get; set; }
    }
}
