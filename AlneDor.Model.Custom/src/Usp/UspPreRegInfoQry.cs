using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊预约挂号信息
    /// </summary>
    [Serializable]
    public class UspPreRegInfoQry : BaseModel
    {
        public string AgeString { get; set; }
        public string DoctorName { get; set; }
        public DateTime HideOperTime { get; set; }
        public bool IsReg { get; set; }
        public bool IsWebBinding { get; set; }
        public string Mobile { get; set; }
        public DateTime OperTime { get; set; }
        public string PatCardNo { get; set; }
        public int PatID { get; set; }
        public string PatName { get; set; }
        public string PatSex { get; set; }
        public DateTime PreRegTime { get; set; }
        public string PreRegTimeSpan { get; set; }
        public string TimeBegin { get; set; }
    }
}
