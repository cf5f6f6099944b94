using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目单位
    /// </summary>
    [Serializable]
    public class BsItemUnit : BaseModel
    {
    }
}
