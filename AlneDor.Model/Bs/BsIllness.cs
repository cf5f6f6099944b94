using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病情
    /// </summary>
    [Serializable]
    public class BsIllness : BaseModel
    {
    }
}
