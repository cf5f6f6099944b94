using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房盘点汇总
    /// </summary>
    [Serializable]
    public class HuCheckSum : BaseModel
    {

    }
}
