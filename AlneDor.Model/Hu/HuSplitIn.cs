using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房拆分入库
    /// </summary>
    [Serializable]
    public class HuSplitIn : BaseModel
    {

    }
}
