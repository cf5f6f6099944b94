using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 会员卡查询结果
    /// </summary>
    [Serializable]
    public class UspVIPCardQry : BaseModel
    {
    }
}
