using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 药品及诊疗项目简要查询结果
    /// </summary>
    [Serializable]
    public class uspBsItemMiniQry : BaseModel
    {
        public string Code { get; set; }
        public string EngDesc { get; set; }
        public bool IsActive { get; set; }
        public bool IsRpForbid { get; set; }
        public string LongDesc { get; set; }
        public int LsGfType { get; set; }
        public int LsRpType { get; set; }
        public string Memo { get; set; }
        public string Name { get; set; }
        public int OrderBy { get; set; }
        public string OtherCode { get; set; }
        public double PriceDiag { get; set; }
        public string PyCode { get; set; }
        public string Spec { get; set; }
        public string StrokeCode { get; set; }
        public string UnitDiagName { get; set; }
        public string WbCode { get; set; }
    }
}
