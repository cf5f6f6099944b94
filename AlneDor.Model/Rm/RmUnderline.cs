using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房设置
    /// </summary>
    [Serializable]
    public class RmUnderline : BaseModel
    {
    }
}
