using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 消毒使用登记查询结果
    /// </summary>
    [Serializable]
    public class uspDisinfectRecordQry : BaseModel
    {
        public string DisinfectContent { get; set; }
        public int DisinfectMethodId { get; set; }
        public DateTime DisinfectTime { get; set; }
        public int DisinfectTypeId { get; set; }
        public int LocationId { get; set; }
        public int OperId { get; set; }
        public string OperName { get; set; }
        public DateTime OperTime { get; set; }
        public int SequenceNo { get; set; }
    }
}
