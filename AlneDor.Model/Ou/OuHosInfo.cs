using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊就诊（挂号）信息
    /// </summary>
    [Serializable]
    public class OuHosInfo : BaseModel
    {
        /// <summary>
        /// 顾问编号
        /// </summary>
        public int AdviserID { get; set; }

        /// <summary>
        /// 顾问状态
        /// </summary>
        public int AdviserStatus { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 年龄天
        /// </summary>
        public int AgeDay { get; set; }

        /// <summary>
        /// 年龄String
        /// </summary>
        public string AgeString { get; set; }

        /// <summary>
        /// 预约目的
        /// </summary>
        public string BookingPurpose { get; set; }

        /// <summary>
        /// 预约电话
        /// </summary>
        public string BookingTel { get; set; }

        /// <summary>
        /// Call医生编号
        /// </summary>
        public int CallDoctorId { get; set; }

        /// <summary>
        /// 作废标志
        /// </summary>
        public int CancelFlag { get; set; }

        /// <summary>
        /// 作废操作员编号
        /// </summary>
        public int CancelOperId { get; set; }

        /// <summary>
        /// 作废时间
        /// </summary>
        public DateTime CancelTime { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// Cn预约目的
        /// </summary>
        public string CnBookingPurpose { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 删除编号
        /// </summary>
        public int DeleteID { get; set; }

        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DeleteTime { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int DepartmentID { get; set; }

        /// <summary>
        /// Diagn科室
        /// </summary>
        public int DiagnDept { get; set; }

        /// <summary>
        /// Diagno费用
        /// </summary>
        public double DiagnoFee { get; set; }

        /// <summary>
        /// 医生编码
        /// </summary>
        public string DocCode { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 结束Menstruation时间
        /// </summary>
        public DateTime EndMenstruationTime { get; set; }

        /// <summary>
        /// Except作废标志
        /// </summary>
        public int ExceptCancelFlag { get; set; }

        /// <summary>
        /// Except打印标志
        /// </summary>
        public int ExceptPrintFlag { get; set; }

        /// <summary>
        /// 身高
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 隐藏操作员编号
        /// </summary>
        public int HideOperID { get; set; }

        /// <summary>
        /// 隐藏操作员时间
        /// </summary>
        public DateTime HideOperTime { get; set; }

        /// <summary>
        /// 发票编号集合
        /// </summary>
        public string InvoIds { get; set; }

        /// <summary>
        /// Invstatus号
        /// </summary>
        public string InvstatusNo { get; set; }

        /// <summary>
        /// 是否Baby
        /// </summary>
        public bool IsBaby { get; set; }

        /// <summary>
        /// 是否作废
        /// </summary>
        public int IsCancel { get; set; }

        /// <summary>
        /// 是否收费
        /// </summary>
        public bool IsCharge { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHide { get; set; }

        /// <summary>
        /// 是否隐私病情（取自病人）
        /// </summary>
        public bool IsHideIllness { get; set; }

        /// <summary>
        /// 是否LL
        /// </summary>
        public bool IsLL { get; set; }

        /// <summary>
        /// 是否预挂号
        /// </summary>
        public bool IsPreReg { get; set; }

        /// <summary>
        /// 是否退回就诊
        /// </summary>
        public bool IsReturnVisit { get; set; }

        /// <summary>
        /// 是否体检
        /// </summary>
        public bool IsTj { get; set; }

        /// <summary>
        /// 是否体检结束
        /// </summary>
        public bool IsTjOver { get; set; }

        /// <summary>
        /// 是否Voice
        /// </summary>
        public bool IsVoice { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 最后门诊就诊信息编号
        /// </summary>
        public int LastOuHosInfoId { get; set; }

        /// <summary>
        /// 主Inform
        /// </summary>
        public string MainInform { get; set; }

        /// <summary>
        /// 医疗科室编号
        /// </summary>
        public int MedDeptId { get; set; }

        /// <summary>
        /// Medicare号
        /// </summary>
        public string MedicareNo { get; set; }

        /// <summary>
        /// 门诊挂号号
        /// </summary>
        public string MzRegNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 护士编号
        /// </summary>
        public int NurseID { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 其他费用1
        /// </summary>
        public double OtherFee1 { get; set; }

        /// <summary>
        /// 其他费用2
        /// </summary>
        public double OtherFee2 { get; set; }

        /// <summary>
        /// 预挂号时间
        /// </summary>
        public DateTime PRERegTime { get; set; }

        /// <summary>
        /// Participants
        /// </summary>
        public string Participants { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }

        /// <summary>
        /// 患者类型编号
        /// </summary>
        public int PatTypeId { get; set; }

        /// <summary>
        /// 患者类型名称
        /// </summary>
        public string PatTypeName { get; set; }

        /// <summary>
        /// Pathography
        /// </summary>
        public string Pathography { get; set; }

        /// <summary>
        /// 打印标志
        /// </summary>
        public int[] PrintFlag { get; set; }

        /// <summary>
        /// 拼音码编码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 挂号科室
        /// </summary>
        public int RegDept { get; set; }

        /// <summary>
        /// 挂号科室Alias
        /// </summary>
        public string RegDeptAlias { get; set; }

        /// <summary>
        /// 挂号费用
        /// </summary>
        public double RegFee { get; set; }

        /// <summary>
        /// 挂号诊室地址
        /// </summary>
        public string RegRoomAddress { get; set; }

        /// <summary>
        /// 挂号时间
        /// </summary>
        public DateTime RegTime { get; set; }

        /// <summary>
        /// 挂号类型编号
        /// </summary>
        public int RegTypeId { get; set; }

        /// <summary>
        /// 诊室号
        /// </summary>
        public string RoomNo { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 记账
        /// </summary>
        public int TallyDiag { get; set; }

        /// <summary>
        /// 时间开始
        /// </summary>
        public string TimeBegin { get; set; }

        /// <summary>
        /// 时间结束
        /// </summary>
        public string TimeEnd { get; set; }

        /// <summary>
        /// 时间时段编号
        /// </summary>
        public int TimeSpanId { get; set; }

        /// <summary>
        /// 时间时段子编号
        /// </summary>
        public int TimeSpanSubId { get; set; }

        /// <summary>
        /// 时间时段子名称
        /// </summary>
        public string TimeSpanSubName { get; set; }

        /// <summary>
        /// 治疗建议
        /// </summary>
        public string TreatmentAdvise { get; set; }

        /// <summary>
        /// 就诊内容
        /// </summary>
        public string VisitContent { get; set; }

        /// <summary>
        /// 五笔码编码
        /// </summary>
        public string WbCode { get; set; }

        /// <summary>
        /// 体重
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// 医保Kind
        /// </summary>
        public int YbKind { get; set; }

        /// <summary>
        /// 自检医生编号
        /// </summary>
        public int ZjDoctorID { get; set; }

        /// <summary>
        /// 自检操作员时间
        /// </summary>
        public DateTime ZjOperTime { get; set; }

        /// <summary>
        /// 自检Summary
        /// </summary>
        public string ZjSummary { get; set; }
    }
}
