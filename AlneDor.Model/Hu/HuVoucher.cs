using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房凭证
    /// </summary>
    [Serializable]
    public class HuVoucher : BaseModel
    {

    }
}
