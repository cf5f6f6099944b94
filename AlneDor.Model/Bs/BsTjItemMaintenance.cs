using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目维护明细
    /// </summary>
    [Serializable]
    public class BsTjItemMaintenance : BaseModel
    {
    }
}
