using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 变更日志查询条件
    /// </summary>
    [Serializable]
    public class uspChangedLogSearchCondition : BaseModel
    {
    }
}
