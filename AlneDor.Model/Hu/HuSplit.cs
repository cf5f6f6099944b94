using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房拆分单
    /// </summary>
    [Serializable]
    public class HuSplit : BaseModel
    {

    }
}
