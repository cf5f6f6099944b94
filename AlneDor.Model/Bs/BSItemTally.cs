using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目记账类别
    /// </summary>
    [Serializable]
    public class BSItemTally : BaseModel
    {
    }
}
