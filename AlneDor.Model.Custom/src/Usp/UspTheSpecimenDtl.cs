using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 标本明细
    /// </summary>
    [Serializable]
    public class UspTheSpecimenDtl : BaseModel
    {
    }
}
