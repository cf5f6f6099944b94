using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 欠费回收统计
    /// </summary>
    [Serializable]
    public class uspRecoveryArrears : BaseModel
    {
    }
}
