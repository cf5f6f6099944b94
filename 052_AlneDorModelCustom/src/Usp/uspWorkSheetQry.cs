using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 工作单查询结果
    /// </summary>
    [Serializable]
    public class uspWorkSheetQry : BaseModel
    {
    }
}
