using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医生挂号类别
    /// </summary>
    [Serializable]
    public class OuDocRegType : BaseModel
    {

    }
}
