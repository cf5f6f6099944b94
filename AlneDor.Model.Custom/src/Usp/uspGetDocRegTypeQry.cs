using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 按医生挂号类型查询的排班结果
    /// </summary>
    [Serializable]
    public class uspGetDocRegTypeQry : BaseModel
    {
        public string FDInfo { get; set; }
        public string LocationName { get; set; }
        public string MDInfo { get; set; }
        public string STDInfo { get; set; }
        public string SUDInfo { get; set; }
        public string TDInfo { get; set; }
        public string TimeSpanName { get; set; }
        public string TUDInfo { get; set; }
        public string WDInfo { get; set; }
    }
}
