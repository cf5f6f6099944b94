using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊处方明细查询结果
    /// </summary>
    [Serializable]
    public class uspOuRecipeDtlQry : BaseModel
    {
    }
}
