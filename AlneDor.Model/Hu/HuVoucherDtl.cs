using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房凭证明细
    /// </summary>
    [Serializable]
    public class HuVoucherDtl : BaseModel
    {

    }
}
