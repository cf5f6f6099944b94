using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房分组盘点明细
    /// </summary>
    [Serializable]
    public class RmCheckGroupDtl : BaseModel
    {
    }
}
