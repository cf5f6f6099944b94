using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 日报发票项目
    /// </summary>
    [Serializable]
    public class InvItemOfDaliyReport : BaseModel
    {
        public string InvItemName { get; set; }
        public double Amount { get; set; }
    }
}
