using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 初诊患者信息
    /// </summary>
    [Serializable]
    public class NewAddBspatient : BaseModel
    {

    }
}
