using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检患者收费信息
    /// </summary>
    [Serializable]
    public class TjPatientChargeInfo : BaseModel
    {
        public VipCard VipCard { get; set; }

        public uspHisOuPatientQry CurrentPatient { get; set; }

        public PatientChargeList PatientChargeList { get; set; }
    }
}
