using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房报损单明细
    /// </summary>
    [Serializable]
    public class HuLoseDtl : BaseModel
    {

    }
}
