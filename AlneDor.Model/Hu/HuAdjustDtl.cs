using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房调价单明细
    /// </summary>
    [Serializable]
    public class HuAdjustDtl : BaseModel
    {

    }
}
