using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 中药方剂
    /// </summary>
    [Serializable]
    public class BsHerbalPrescription : BaseModel
    {
    }
}
