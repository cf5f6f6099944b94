using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 病历模板参数
    /// </summary>
    [Serializable]
    public class PMMedicalRecord
    {
        public ToothEmr MainToothEmr { get; set; }

        public List<ToothCheck> ChildToothCheck { get; set; }

        public List<ToothXRay> ChildToothXRay { get; set; }

        public List<ToothDiagnose> ChildToothDiagnose { get; set; }

        public List<ToothCoures> ChildToothCoures { get; set; }

        public List<ToothTreatmentPlan> ChildToothTreatmentPlan { get; set; }

        public BsPatient BsPatient { get; set; }

        public List<FollowPatient> FollowPatient { get; set; }

        public List<ToothMedicalRecords> ChildToothMedicalRecords { get; set; }

        public List<ToothCheck> LstChildToothCheck { get; set; }

        public List<ToothXRay> LstChildToothXRay { get; set; }

        public List<ToothDiagnose> LstChildToothDiagnose { get; set; }

        public List<ToothCoures> LstChildToothCoures { get; set; }

        public List<ToothTreatmentPlan> LstChildToothTreatmentPlan { get; set; }
    }
}
