using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 实体与查询结果的基类
    /// </summary>
    [Serializable]
    public class BaseModel
    {
    }
}
