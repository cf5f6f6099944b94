using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房拆分出库
    /// </summary>
    [Serializable]
    public class HuSplitOut : BaseModel
    {

    }
}
