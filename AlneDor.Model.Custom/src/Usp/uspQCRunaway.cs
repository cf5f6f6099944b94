using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 质控失控记录
    /// </summary>
    [Serializable]
    public class uspQCRunaway : BaseModel
    {
        public string QCcombination { get; set; }
        public DateTime QCDateTime { get; set; }
        public string QCdoctName { get; set; }
        public string QCRunaway { get; set; }
        public string QCSpecimenCode { get; set; }
        public int QCThenumber { get; set; }
        public string QCtjItemName { get; set; }
        public int QCtotal { get; set; }
        public string TjResult { get; set; }
    }
}
