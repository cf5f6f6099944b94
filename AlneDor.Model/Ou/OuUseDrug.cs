using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊用药记录
    /// </summary>
    [Serializable]
    public class OuUseDrug : BaseModel
    {

    }
}
