using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 器械维修登记查询结果
    /// </summary>
    [Serializable]
    public class uspApparatusRepairQry : BaseModel
    {
        public DateTime AuthorizeTime { get; set; }
        public string Description { get; set; }
        public int LocationId { get; set; }
        public int LsImportanceType { get; set; }
        public int OperId { get; set; }
        public string OperName { get; set; }
        public DateTime OperTime { get; set; }
        public DateTime RepairTime { get; set; }
        public int SequenceNo { get; set; }
        public string Title { get; set; }
    }
}
