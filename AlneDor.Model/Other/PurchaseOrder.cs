using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 采购订单
    /// </summary>
    [Serializable]
    public class PurchaseOrder : BaseModel
    {
    }
}
