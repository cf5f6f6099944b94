using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊发药查询结果
    /// </summary>
    [Serializable]
    public class uspOuDrugIssueQry : BaseModel
    {
    }
}
