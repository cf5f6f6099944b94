using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 口腔病历上传数据
    /// </summary>
    [Serializable]
    public class uspToothNewMedicalRecordQry : BaseModel
    {
        public string AgeString { get; set; }
        public string BedName { get; set; }
        public List<ToothCheck> ChildToothCheck { get; set; }
        public List<ToothCoures> ChildToothCoures { get; set; }
        public List<ToothDiagnose> ChildToothDiagnose { get; set; }
        public List<ToothTreatmentPlan> ChildToothTreatmentPlan { get; set; }
        public List<ToothXRay> ChildToothXRay { get; set; }
        public string HospitalName { get; set; }
        public string InpatNo { get; set; }
        public string LoctionName { get; set; }
        public List<string> LstImgInfo { get; set; } = new List<string>();
        public ToothEmr MainToothEmr { get; set; }
        public string PatientName { get; set; }
        public string Sex { get; set; }
    }
}
