using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医保住院登记信息
    /// </summary>
    [Serializable]
    public class uspReadInPatientQry : BaseModel
    {
        public string GMSFHM { get; set; }
        public string JYDJH { get; set; }
        public string RYRQ { get; set; }
        public string YYBH { get; set; }
        public string ZYH { get; set; }
    }
}
