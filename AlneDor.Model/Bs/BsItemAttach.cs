using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目附加项
    /// </summary>
    [Serializable]
    public class BsItemAttach : BaseModel
    {
    }
}
