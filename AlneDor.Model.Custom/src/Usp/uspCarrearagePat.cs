using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 欠费病人统计
    /// </summary>
    [Serializable]
    public class uspCarrearagePat : BaseModel
    {
    }
}
