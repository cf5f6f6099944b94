using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医保门诊登记信息
    /// </summary>
    [Serializable]
    public class uspReadOuPatientQry : BaseModel
    {
    }
}
