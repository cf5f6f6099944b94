using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 患者收费明细
    /// </summary>
    [Serializable]
    public class PatientChargeList : BaseModel
    {
        public List<UspOuRecipeDtl> UspOuRecipeDtlList { get; set; }
    }
}
