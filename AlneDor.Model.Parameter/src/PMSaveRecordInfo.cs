using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 保存病历信息参数
    /// </summary>
    [Serializable]
    public class PMSaveRecordInfo
    {
        public PMMedicalRecord RecordInfo { get; set; }

        public ToothCaseHistory baseModel { get; set; }

        public BsPatient patient { get; set; }

        public FollowPatient FollowPlan { get; set; }

        public bool IsFollowPlan { get; set; }

        public OuHosInfo OrderOuHosInfo { get; set; }

        public List<ToothImage> LstToothImage { get; set; }

        public List<ToothImage> lstTimage { get; set; }

        public ToothDiagnose TreatmentPlanDiag { get; set; }

        public ToothCheck SymptomCheck { get; set; }

        public ToothTreatmentPlan TreatmentPlan { get; set; }

        public ToothCoures proposal { get; set; }

        public List<ToothCheck> lstChildToothCheck { get; set; }

        public List<ToothXRay> lstChildToothXRay { get; set; }

        public List<ToothDiagnose> lstChildToothDiagnose { get; set; }

        public List<ToothCoures> lstChildToothCoures { get; set; }

        public List<ToothTreatmentPlan> lstToothTreatmentPlan { get; set; }

        public RecordLocation lstRecordLocation { get; set; }
    }
}
