using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 影像项目
    /// </summary>
    [Serializable]
    public class BsItemPacs : BaseModel
    {
    }
}
