using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊就诊随访患者
    /// </summary>
    [Serializable]
    public class OuHosFollowPaitent : BaseModel
    {

    }
}
