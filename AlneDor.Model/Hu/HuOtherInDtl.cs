using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它入库单明细
    /// </summary>
    [Serializable]
    public class HuOtherInDtl : BaseModel
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public int BillId { get; set; }
    }
}
