using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 处方模板数据
    /// </summary>
    [Serializable]
    public class OuceTemplateRpData : BaseModel
    {

    }
}
