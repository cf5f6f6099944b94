using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 治疗方式
    /// </summary>
    [Serializable]
    public class BsTreatMode : BaseModel
    {
    }
}
