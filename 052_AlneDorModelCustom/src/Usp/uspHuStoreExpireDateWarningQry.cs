using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 有效期预警查询结果
    /// </summary>
    [Serializable]
    public class uspHuStoreExpireDateWarningQry : BaseModel
    {
    }
}
