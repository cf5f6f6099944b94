using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊发药明细查询结果
    /// </summary>
    [Serializable]
    public class uspOuDrugIssueDtlQry : BaseModel
    {
    }
}
