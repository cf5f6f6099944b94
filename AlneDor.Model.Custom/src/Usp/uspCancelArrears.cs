using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 取消欠费统计
    /// </summary>
    [Serializable]
    public class uspCancelArrears : BaseModel
    {
    }
}
