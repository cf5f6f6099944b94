using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 辅助功能参数
    /// </summary>
    [Serializable]
    public class PMAssistFunction
    {
        public int LocationId { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public int RepairTypeId { get; set; }
    }
}
