using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 属性树节点
    /// </summary>
    [Serializable]
    public class uspTreePropertyNodeItem : BaseModel
    {
    }
}
