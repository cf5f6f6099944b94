using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房其它出库单明细
    /// </summary>
    [Serializable]
    public class HuOtherOutDtl : BaseModel
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public int BillId { get; set; }
    }
}
