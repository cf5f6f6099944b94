using System;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 辅助收入
    /// </summary>
    [Serializable]
    public class AncillaryRevenue : BaseModel
    {
        public int PayWay { get; set; }
        public double Amount { get; set; }
    }
}
