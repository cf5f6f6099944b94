using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 周病历查询结果
    /// </summary>
    [Serializable]
    public class uspWeeklyEmrQry : BaseModel
    {
        public bool IsAuth { get; set; }
        public int OperId { get; set; }
    }
}
