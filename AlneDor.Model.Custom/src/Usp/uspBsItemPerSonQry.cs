using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 个人收藏药品查询结果
    /// </summary>
    [Serializable]
    public class uspBsItemPerSonQry : BaseModel
    {
    }
}
