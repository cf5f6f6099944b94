using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 健康体检计划参数
    /// </summary>
    [Serializable]
    public class PMHealthCheckPlan
    {
        public List<OuAntiHistory> AntiHistories { get; set; }

        public OuAuxiliaryCheck AuxiliaryCheck { get; set; }

        public OuHealthCheckBase HealthCheckBase { get; set; }

        public OuHealthCheckHit HealthCheckHit { get; set; }

        public OuHealthCheckUse HealthCheckUse { get; set; }

        public List<OuHospitalization> Hospitalizations { get; set; }

        public List<OuUseDrug> UseDrugs { get; set; }
    }
}
