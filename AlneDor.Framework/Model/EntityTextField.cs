using System;

namespace AlneDor.Framework.Model
{
    /// <summary>
    /// 实体的文本显示字段
    /// </summary>
    [Serializable]
    public class EntityTextField
    {
    }
}
