using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房调价单
    /// </summary>
    [Serializable]
    public class HuAdjust : BaseModel
    {

    }
}
