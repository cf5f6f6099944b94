using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 单据数据修改日志
    /// </summary>
    [Serializable]
    public class ReceiptsDataModifyLog : BaseModel
    {
        public bool IsActive { get; set; }

        public int RowId { get; set; }

        public string RowValue { get; set; }

        public string TableId { get; set; }
    }
}
