using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目病人类型
    /// </summary>
    [Serializable]
    public class BsItemPatType : BaseModel
    {
    }
}
