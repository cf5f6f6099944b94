using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 儿童口腔检查
    /// </summary>
    [Serializable]
    public class ChildrenOral : BaseModel
    {

    }
}
