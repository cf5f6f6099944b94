using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人就诊记录
    /// </summary>
    [Serializable]
    public class uspPatVisitRecord : BaseModel
    {
        public UspOuHosInfoQry PatOuHosInfo { get; set; }
    }
}
