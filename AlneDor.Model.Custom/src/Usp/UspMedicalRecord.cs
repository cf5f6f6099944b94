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
        public List<ToothCheck> ChildToothCheck { get; set; } = new List<ToothCheck>();
        public List<ToothCoures> ChildToothCoures { get; set; } = new List<ToothCoures>();
        public List<ToothDiagnose> ChildToothDiagnose { get; set; } = new List<ToothDiagnose>();
        public List<ToothTreatmentPlan> ChildToothTreatmentPlan { get; set; } = new List<ToothTreatmentPlan>();
        public List<ToothXRay> ChildToothXRay { get; set; } = new List<ToothXRay>();
        public ToothEmr MainToothEmr { get; set; } = new ToothEmr();
        public string ToothPosition { get; set; }
    }
}
