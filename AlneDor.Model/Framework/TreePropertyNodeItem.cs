using System;

namespace AlneDor.Model.Framework
{
    /// <summary>
    /// 树节点
    /// </summary>
    [Serializable]
    public class TreePropertyNodeItem : BaseModel
    {
        public TmpRecipeEmr TmpRecipeEmrInfo { get; set; }
    }
}
