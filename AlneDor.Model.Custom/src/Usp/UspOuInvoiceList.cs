using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 收费作业发票列表
    /// </summary>
    [Serializable]
    public class UspOuInvoiceList : BaseModel
    {
    }
}
