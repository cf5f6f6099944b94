using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 收费项目类别明细统计
    /// </summary>
    [Serializable]
    public class UspChargingTtemTypeDetail : BaseModel
    {
    }
}
