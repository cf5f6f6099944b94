using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊过敏史
    /// </summary>
    [Serializable]
    public class OuAntiHistory : BaseModel
    {

    }
}
