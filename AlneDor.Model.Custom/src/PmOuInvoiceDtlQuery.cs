using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊发票明细查询参数
    /// </summary>
    [Serializable]
    public class PmOuInvoiceDtlQuery : BaseModel
    {
    }
}
