using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房盘亏单
    /// </summary>
    [Serializable]
    public class RmPk : BaseModel
    {
    }
}
