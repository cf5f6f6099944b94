using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 住院发票项目
    /// </summary>
    [Serializable]
    public class BsInvInItem : BaseModel
    {
    }
}
