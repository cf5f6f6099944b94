using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 消息模板
    /// </summary>
    [Serializable]
    public class BsMessage : BaseModel
    {
    }
}
