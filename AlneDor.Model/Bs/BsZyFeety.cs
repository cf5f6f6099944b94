using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 住院费用类别
    /// </summary>
    [Serializable]
    public class BsZyFeety : BaseModel
    {
    }
}
