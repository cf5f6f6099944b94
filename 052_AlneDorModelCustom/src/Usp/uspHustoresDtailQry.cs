using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库存明细查询结果
    /// </summary>
    [Serializable]
    public class uspHustoresDtailQry : BaseModel
    {
        public double PriceTotal { get; set; }
        public double RetailTotal { get; set; }
    }
}
