using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊处方
    /// </summary>
    [Serializable]
    public class OuRecipe : BaseModel
    {
        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 执行科室编号
        /// </summary>
        public string ExecDeptID { get; set; }

        /// <summary>
        /// 医院编号
        /// </summary>
        public int HospitalID { get; set; }

        /// <summary>
        /// 付数
        /// </summary>
        public int HowMany { get; set; }

        /// <summary>
        /// 是否Executed
        /// </summary>
        public bool IsExecuted { get; set; }

        /// <summary>
        /// 是否Pend
        /// </summary>
        public bool IsPend { get; set; }

        /// <summary>
        /// 是否Priority
        /// </summary>
        public bool IsPriority { get; set; }

        /// <summary>
        /// 是否作废
        /// </summary>
        public bool IsVoid { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 处方类型
        /// </summary>
        public int LsRepType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// 门诊收费日期
        /// </summary>
        public DateTime OuChargeDate { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }

        /// <summary>
        /// 处方号
        /// </summary>
        public string RecipeNum { get; set; }

        /// <summary>
        /// 处方时间
        /// </summary>
        public DateTime RecipeTime { get; set; }
    }
}
