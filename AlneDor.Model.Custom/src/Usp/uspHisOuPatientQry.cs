using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊病人查询结果
    /// </summary>
    [Serializable]
    public class uspHisOuPatientQry : BaseModel
    {
        public double AccountAmount { get; set; }
        public string AddressHome { get; set; }
        public int AdviserStatus { get; set; }
        public int Age { get; set; }
        public int AgeDay { get; set; }
        public int AgeMonth { get; set; }
        public string AgeString { get; set; }
        public int ArrearsTypeId { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime BirthDate { get; set; }
        public int BookedPatientStatus { get; set; }
        public string BookingPurpose { get; set; }
        public string CardNo { get; set; }
        public string CnBookingPurpose { get; set; }
        public string Comments { get; set; }
        public double CurrentArrears { get; set; }
        public int DepartmentID { get; set; }
        public int DiagnDept { get; set; }
        public string DJRegid { get; set; }
        public string DoctorCode { get; set; }
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        public DateTime EndMenstruationTime { get; set; }
        public string FamilyHistory { get; set; }
        public string Ghregno { get; set; }
        public string Habit { get; set; }
        public double Height { get; set; }
        public int HospitalId { get; set; }
        public string IdCardNo { get; set; } = string.Empty;
        public int InvoceID { get; set; }
        public string InvoceNo { get; set; }
        public bool IsBaby { get; set; }
        public bool IsCharge { get; set; }
        public bool IsHideIllness { get; set; }
        public bool IsPreReg { get; set; }
        public bool IsTjOver { get; set; }
        public bool IsVerify { get; set; }
        public bool IsVip { get; set; }
        public bool IsVIPPrice { get; set; }
        public bool IsWebBinding { get; set; }
        public string LocationName { get; set; }
        public string MainInform { get; set; }
        public double MedicalAmount { get; set; }
        public string MedicareNo { get; set; }
        public string Mobile { get; set; } = string.Empty;
        public string MzRegNo { get; set; }
        public int NationId { get; set; }
        public int NurseId { get; set; }
        public string NurseName { get; set; }
        public DateTime OperTime { get; set; }
        public string Pathography { get; set; }
        public int PatId { get; set; }
        public string PatientName { get; set; }
        public int PatientStatus { get; set; }
        public int PatTypeId { get; set; }
        public string PatTypeName { get; set; }
        public string PersonHistory { get; set; }
        public DateTime PreRegTime { get; set; }
        public string PyCode { get; set; }
        public int RegDept { get; set; }
        public double RegFee { get; set; }
        public DateTime RegTime { get; set; }
        public int RegTypeId { get; set; }
        public string Sensitive { get; set; }
        public string Sex { get; set; }
        public int SortNo { get; set; }
        public int TallyTypeId { get; set; }
        public int TimeSpanId { get; set; }
        public string TimeSpanSubName { get; set; }
        public string TreatmentAdvise { get; set; }
        public int VipCardID { get; set; }
        public string VipCardNo { get; set; }
        public double VipDiscount { get; set; }
        public string WbCode { get; set; }
        public double Weight { get; set; }
        public string YBMzRegid { get; set; }
    }
}
