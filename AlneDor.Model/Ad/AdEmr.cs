using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 女性健康病历
    /// </summary>
    [Serializable]
    public class AdEmr : BaseModel
    {
        /// <summary>
        /// 腹部
        /// </summary>
        public string Abdominal { get; set; }

        /// <summary>
        /// Abortion
        /// </summary>
        public string Abortion { get; set; }

        /// <summary>
        /// AllErgy
        /// </summary>
        public string AllErgy { get; set; }

        /// <summary>
        /// Asthma
        /// </summary>
        public bool Asthma { get; set; }

        /// <summary>
        /// BiocheMicalpregnancy
        /// </summary>
        public string BiocheMicalpregnancy { get; set; }

        /// <summary>
        /// 体重指数
        /// </summary>
        public string BMI { get; set; }

        /// <summary>
        /// Cardiopathy
        /// </summary>
        public bool Cardiopathy { get; set; }

        /// <summary>
        /// Cervical
        /// </summary>
        public string Cervical { get; set; }

        /// <summary>
        /// CesareanSection
        /// </summary>
        public string CesareanSection { get; set; }

        /// <summary>
        /// ChickenPox
        /// </summary>
        public bool ChickenPox { get; set; }

        /// <summary>
        /// Complaint
        /// </summary>
        public string Complaint { get; set; }

        /// <summary>
        /// 避孕方式
        /// </summary>
        public string ContraceptionWay { get; set; }

        /// <summary>
        /// CurettAge
        /// </summary>
        public int CurettAge { get; set; }

        /// <summary>
        /// Diabetes
        /// </summary>
        public bool Diabetes { get; set; }

        /// <summary>
        /// 诊断
        /// </summary>
        public string Diagnosis { get; set; }

        /// <summary>
        /// DietitianAdvise
        /// </summary>
        public string DietitianAdvise { get; set; }

        /// <summary>
        /// DietitianDiagnosis
        /// </summary>
        public string DietitianDiagnosis { get; set; }

        /// <summary>
        /// 医生
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// EcTopicPregnancy
        /// </summary>
        public string EcTopicPregnancy { get; set; }

        /// <summary>
        /// FamilyHistoryOther
        /// </summary>
        public string FamilyHistoryOther { get; set; }

        /// <summary>
        /// 孕次
        /// </summary>
        public string G { get; set; }

        /// <summary>
        /// HPV感染史
        /// </summary>
        public bool HPV { get; set; }

        /// <summary>
        /// Hypertension
        /// </summary>
        public bool Hypertension { get; set; }

        /// <summary>
        /// ImmunizationHistory
        /// </summary>
        public string ImmunizationHistory { get; set; }

        /// <summary>
        /// InDuced
        /// </summary>
        public string InDuced { get; set; }

        /// <summary>
        /// InfectionHistory
        /// </summary>
        public string InfectionHistory { get; set; }

        /// <summary>
        /// 间隔时间
        /// </summary>
        public DateTime IntervalTime { get; set; }

        /// <summary>
        /// 是否生育出生
        /// </summary>
        public bool IsChildBirthCp { get; set; }

        /// <summary>
        /// 是否避孕
        /// </summary>
        public bool IsContraception { get; set; }

        /// <summary>
        /// 是否痛经
        /// </summary>
        public bool IsDysmenorrhea { get; set; }

        /// <summary>
        /// 是否性交痛
        /// </summary>
        public bool IsDyspareunia { get; set; }

        /// <summary>
        /// 是否分居
        /// </summary>
        public bool IsSeparation { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 婚姻状态
        /// </summary>
        public bool MarriageStatus { get; set; }

        /// <summary>
        /// 医保史
        /// </summary>
        public string MedicalHistory { get; set; }

        /// <summary>
        /// Menarche
        /// </summary>
        public string Menarche { get; set; }

        /// <summary>
        /// Miscarriage
        /// </summary>
        public string Miscarriage { get; set; }

        /// <summary>
        /// 门诊挂号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// NaturalBirth
        /// </summary>
        public string NaturalBirth { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 其他史
        /// </summary>
        public string OtherHistory { get; set; }

        /// <summary>
        /// 产次
        /// </summary>
        public string P { get; set; }

        /// <summary>
        /// 病人
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// Pet
        /// </summary>
        public string Pet { get; set; }

        /// <summary>
        /// PhysicalCheck
        /// </summary>
        public string PhysicalCheck { get; set; }

        /// <summary>
        /// PresentHistory
        /// </summary>
        public string PresentHistory { get; set; }

        /// <summary>
        /// PsyDocAdvise
        /// </summary>
        public string PsyDocAdvise { get; set; }

        /// <summary>
        /// PsyDocDiagnosis
        /// </summary>
        public string PsyDocDiagnosis { get; set; }

        /// <summary>
        /// 行状态
        /// </summary>
        public int RowStatus { get; set; }

        /// <summary>
        /// Rubella
        /// </summary>
        public bool Rubella { get; set; }

        /// <summary>
        /// SexUalFrequency
        /// </summary>
        public string SexUalFrequency { get; set; }

        /// <summary>
        /// Smoke
        /// </summary>
        public string Smoke { get; set; }

        /// <summary>
        /// SportDocAdvise
        /// </summary>
        public string SportDocAdvise { get; set; }

        /// <summary>
        /// SportDocDiagnosis
        /// </summary>
        public string SportDocDiagnosis { get; set; }

        /// <summary>
        /// SurgeryHistory
        /// </summary>
        public string SurgeryHistory { get; set; }

        /// <summary>
        /// TBP
        /// </summary>
        public string TBP { get; set; }

        /// <summary>
        /// TCMDocAdvise
        /// </summary>
        public string TCMDocAdvise { get; set; }

        /// <summary>
        /// TCMDocDiagnosis
        /// </summary>
        public string TCMDocDiagnosis { get; set; }

        /// <summary>
        /// TheFlu
        /// </summary>
        public bool TheFlu { get; set; }

        /// <summary>
        /// ThromboticDiseases
        /// </summary>
        public bool ThromboticDiseases { get; set; }

        /// <summary>
        /// 经期天
        /// </summary>
        public DateTime ThroughDay { get; set; }

        /// <summary>
        /// ThyroidDisease
        /// </summary>
        public bool ThyroidDisease { get; set; }

        /// <summary>
        /// 模板
        /// </summary>
        public string TP { get; set; }

        /// <summary>
        /// TR
        /// </summary>
        public string TR { get; set; }

        /// <summary>
        /// 治疗
        /// </summary>
        public string Treatment { get; set; }

        /// <summary>
        /// TT
        /// </summary>
        public string TT { get; set; }

        /// <summary>
        /// UsDrugCase
        /// </summary>
        public string UsDrugCase { get; set; }

        /// <summary>
        /// Uterus
        /// </summary>
        public string Uterus { get; set; }

        /// <summary>
        /// Waist
        /// </summary>
        public string Waist { get; set; }

        /// <summary>
        /// 腰臀比
        /// </summary>
        public string WHR { get; set; }

        /// <summary>
        /// Wine
        /// </summary>
        public string Wine { get; set; }
    }
}
