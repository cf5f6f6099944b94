using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检记录查询结果
    /// </summary>
    [Serializable]
    public class UspTjRecord : BaseModel
    {
    }
}
