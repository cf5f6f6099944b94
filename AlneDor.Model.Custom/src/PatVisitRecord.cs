using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 患者回访记录
    /// </summary>
    [Serializable]
    public class PatVisitRecord : BaseModel
    {
        public List<OuRecipeDtl> OuRecipeDtlList { get; set; }

        public UspOuHosInfoQry PatOuHosInfo { get; set; }

        public bool ProgressIsBusy { get; set; }
    }
}
