using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房申领单明细
    /// </summary>
    [Serializable]
    public class HuStockReqdtl : BaseModel
    {

    }
}
