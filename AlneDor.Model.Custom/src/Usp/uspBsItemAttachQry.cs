using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 药品属性查询结果
    /// </summary>
    [Serializable]
    public class uspBsItemAttachQry : BaseModel
    {
    }
}
