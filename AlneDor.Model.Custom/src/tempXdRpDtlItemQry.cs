using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 协定处方明细项目查询
    /// </summary>
    [Serializable]
    public class tempXdRpDtlItemQry : BaseModel
    {
    }
}
