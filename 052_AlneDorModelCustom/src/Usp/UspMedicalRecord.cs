using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 历史病历（主病历及其检查、X光、诊断、疗程、治疗计划）
    /// </summary>
    [Serializable]
    public class UspMedicalRecord : BaseModel
    {
        public List<ToothCheck> ChildToothCheck { get; set; }
        public List<ToothCoures> ChildToothCoures { get; set; }
        public List<ToothDiagnose> ChildToothDiagnose { get; set; }
        public List<ToothTreatmentPlan> ChildToothTreatmentPlan { get; set; }
        public List<ToothXRay> ChildToothXRay { get; set; }
        public ToothEmr MainToothEmr { get; set; }
        public string ToothPosition { get; set; }
    }
}
