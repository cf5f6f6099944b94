using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人类别统计
    /// </summary>
    [Serializable]
    public class uspPatCategory : BaseModel
    {
    }
}
