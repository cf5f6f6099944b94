using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 项目基础信息
    /// </summary>
    [Serializable]
    public class BSItemBASIC : BaseModel
    {
    }
}
