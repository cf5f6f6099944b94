using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 质控成绩统计
    /// </summary>
    [Serializable]
    public class uspQCount : BaseModel
    {
        public double ActualCV { get; set; }
        public double ActualSD { get; set; }
        public double ActualX { get; set; }
        public double AggregateCV { get; set; }
        public double AggregateSD { get; set; }
        public double AggregateX { get; set; }
        public double Constantdeviation { get; set; }
        public string QCItemName { get; set; }
        public double SetCV { get; set; }
        public double SetSD { get; set; }
        public double SetX { get; set; }
        public int TotalCount { get; set; }
    }
}
