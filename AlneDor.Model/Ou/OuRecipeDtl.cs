using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊处方明细
    /// </summary>
    [Serializable]
    public class OuRecipeDtl : BaseModel
    {
        /// <summary>
        /// 采集时间
        /// </summary>
        public DateTime AcquisitionTime { get; set; }

        /// <summary>
        /// Actual单价
        /// </summary>
        public double ActualPrice { get; set; }

        /// <summary>
        /// 添加备注
        /// </summary>
        public string AddMemo { get; set; }

        /// <summary>
        /// 后水量
        /// </summary>
        public string AfterWater { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public string Age { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 金额优惠
        /// </summary>
        public double AmountDiscount { get; set; }

        /// <summary>
        /// 金额实付
        /// </summary>
        public double AmountPay { get; set; }

        /// <summary>
        /// ApCate号
        /// </summary>
        public int ApCateNo { get; set; }

        /// <summary>
        /// 前水量
        /// </summary>
        public string BeforeWater { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// 可修改（新开的明细可修改）
        /// </summary>
        public bool CanModify { get; set; } = true;

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 收费标志
        /// </summary>
        public int ChrgsFlag { get; set; }

        /// <summary>
        /// 收费号
        /// </summary>
        public int ChrgsNum { get; set; }

        /// <summary>
        /// 诊所号
        /// </summary>
        public int ClinicNo { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 完成时间
        /// </summary>
        public DateTime CompleteTime { get; set; }

        /// <summary>
        /// 煎法类型
        /// </summary>
        public string CookType { get; set; }

        /// <summary>
        /// 天数
        /// </summary>
        public int Days { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public double DiscDiag { get; set; }

        /// <summary>
        /// 医生编号（同 DoctorId）
        /// </summary>
        public int DoctorID
        {
            get { return DoctorId; }
            set { DoctorId = value; }
        }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 医生名称
        /// </summary>
        public string DoctorName { get; set; }

        /// <summary>
        /// 剂量
        /// </summary>
        public double Dosage { get; set; }

        /// <summary>
        /// Doses数量
        /// </summary>
        public string DosesCnt { get; set; }

        /// <summary>
        /// DripRates
        /// </summary>
        public string DripRates { get; set; }

        /// <summary>
        /// 药品Efficacy
        /// </summary>
        public string DrugEfficacy { get; set; }

        /// <summary>
        /// 药品Form编号
        /// </summary>
        public int DrugFormId { get; set; }

        /// <summary>
        /// 药品说明
        /// </summary>
        public string DrugInstruction { get; set; }

        /// <summary>
        /// 药品Taboos
        /// </summary>
        public string DrugTaboos { get; set; }

        /// <summary>
        /// Duration
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// 执行科室编号
        /// </summary>
        public int ExecLocId { get; set; }

        /// <summary>
        /// 执行操作员编号
        /// </summary>
        public int ExecOperID { get; set; }

        /// <summary>
        /// 费用门诊编号
        /// </summary>
        public int FeeMzId { get; set; }

        /// <summary>
        /// Fre
        /// </summary>
        public string Fre { get; set; }

        /// <summary>
        /// Free收费
        /// </summary>
        public int FreeCharge { get; set; }

        /// <summary>
        /// 频次编号
        /// </summary>
        public int FrequencyId { get; set; }

        /// <summary>
        /// 频次名称
        /// </summary>
        public string FrequencyName { get; set; }

        /// <summary>
        /// 组号
        /// </summary>
        public int GroupNum { get; set; }

        /// <summary>
        /// 草药数量
        /// </summary>
        public int HerbCount { get; set; }

        /// <summary>
        /// 付数
        /// </summary>
        public int HowMany { get; set; }

        /// <summary>
        /// INVONO
        /// </summary>
        public string INVONO { get; set; }

        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime InputTime { get; set; }

        /// <summary>
        /// 是否采集
        /// </summary>
        public bool IsAcquisition { get; set; }

        /// <summary>
        /// 是否Assist
        /// </summary>
        public bool IsAssist { get; set; }

        /// <summary>
        /// 是否附加
        /// </summary>
        public bool IsAttach { get; set; }

        /// <summary>
        /// 是否自动收费
        /// </summary>
        public bool IsAutoCharge { get; set; }

        /// <summary>
        /// 是否BP
        /// </summary>
        public bool IsBP { get; set; }

        /// <summary>
        /// 是否退
        /// </summary>
        public bool IsBack { get; set; }

        /// <summary>
        /// 是否收费
        /// </summary>
        public bool IsCharge { get; set; }

        /// <summary>
        /// 是否已收费
        /// </summary>
        public bool IsCharged { get; set; }

        /// <summary>
        /// 是否Disposal
        /// </summary>
        public bool IsDisposal { get; set; }

        /// <summary>
        /// 是否医生录入
        /// </summary>
        public bool IsDoctorInput { get; set; }

        /// <summary>
        /// 是否Issue
        /// </summary>
        public bool IsIssue { get; set; }

        /// <summary>
        /// 是否操作员
        /// </summary>
        public bool IsOper { get; set; }

        /// <summary>
        /// 是否其他费用
        /// </summary>
        public bool IsOtherFee { get; set; }

        /// <summary>
        /// 是否打包
        /// </summary>
        public bool IsPage { get; set; }

        /// <summary>
        /// 是否患者执行
        /// </summary>
        public bool IsPatExecute { get; set; }

        /// <summary>
        /// 是否接收
        /// </summary>
        public bool IsReceive { get; set; }

        /// <summary>
        /// 是否冲红
        /// </summary>
        public bool IsRed { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public int IsShow { get; set; } = 1;

        /// <summary>
        /// 是否开始
        /// </summary>
        public string IsStart { get; set; }

        /// <summary>
        /// 是否用法项目
        /// </summary>
        public bool IsUsageItem { get; set; }

        /// <summary>
        /// 是否会员抵扣
        /// </summary>
        public bool IsVipDeduction { get; set; }

        /// <summary>
        /// 是否作废
        /// </summary>
        public bool IsVoid { get; set; }

        /// <summary>
        /// 是否西药
        /// </summary>
        public bool IsWestern { get; set; }

        /// <summary>
        /// 项目HIP编号
        /// </summary>
        public int ItemHIPId { get; set; }

        /// <summary>
        /// 项目编号（同 ItemId）
        /// </summary>
        public int ItemID
        {
            get { return ItemId; }
            set { ItemId = value; }
        }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 项目类型名称
        /// </summary>
        public string ItemTypeName { get; set; }

        /// <summary>
        /// 列表号
        /// </summary>
        public int ListNum { get; set; }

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
        /// 备注操作员编号
        /// </summary>
        public int MemoOperID { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// 门诊处方类型编号
        /// </summary>
        public string MzRepTypeId { get; set; }

        /// <summary>
        /// 需要皮试检验
        /// </summary>
        public string NeedSkinTest { get; set; }

        /// <summary>
        /// 需要皮试检验名称
        /// </summary>
        public string NeedSkinTestName { get; set; }

        /// <summary>
        /// 需要皮试检验Pass
        /// </summary>
        public string NeedSkinTestPass { get; set; }

        /// <summary>
        /// 号码Of天数
        /// </summary>
        public string NumberOfDays { get; set; }

        /// <summary>
        /// 原折扣
        /// </summary>
        public double OldDiscDiag { get; set; }

        /// <summary>
        /// 原单价
        /// </summary>
        public double OldPriceDiag { get; set; }

        /// <summary>
        /// 发票明细
        /// </summary>
        public List<OuInvoiceDtl> OuInvoiceDtls { get; set; } = new List<OuInvoiceDtl>();

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime OverTime { get; set; }

        /// <summary>
        /// Overlay单价
        /// </summary>
        public double OverlayPrice { get; set; }

        /// <summary>
        /// P1
        /// </summary>
        public string P1 { get; set; }

        /// <summary>
        /// P2
        /// </summary>
        public string P2 { get; set; }

        /// <summary>
        /// P3
        /// </summary>
        public string P3 { get; set; }

        /// <summary>
        /// P4
        /// </summary>
        public string P4 { get; set; }

        /// <summary>
        /// 包装方式
        /// </summary>
        public string PackWay { get; set; }

        /// <summary>
        /// 打包单价
        /// </summary>
        public double PagePrice { get; set; }

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName { get; set; }

        /// <summary>
        /// 患者类型名称
        /// </summary>
        public string PatTypeName { get; set; }

        /// <summary>
        /// 计划执行时间
        /// </summary>
        public DateTime PlanExecuteTime { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double PriceDiag { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string Qty { get; set; }

        /// <summary>
        /// 接收时间
        /// </summary>
        public DateTime ReceiveTime { get; set; }

        /// <summary>
        /// 处方明细编号
        /// </summary>
        public int RecipeDtlId { get; set; }

        /// <summary>
        /// 处方编号
        /// </summary>
        public int RecipeId { get; set; }

        /// <summary>
        /// 处方号
        /// </summary>
        public string RecipeNum { get; set; }

        /// <summary>
        /// 处方用户编号
        /// </summary>
        public int RepUserId { get; set; }

        /// <summary>
        /// Samling类型
        /// </summary>
        public int SamlingType { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// SiUnits
        /// </summary>
        public string SiUnits { get; set; }

        /// <summary>
        /// 皮试检验Condition
        /// </summary>
        public string SkinTestCondition { get; set; }

        /// <summary>
        /// 来源编号
        /// </summary>
        public int SourceId { get; set; }

        /// <summary>
        /// 来源名称
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// Special用法
        /// </summary>
        public string SpecialUsage { get; set; }

        /// <summary>
        /// Specimen编码
        /// </summary>
        public string SpecimenCode { get; set; }

        /// <summary>
        /// 检验备注
        /// </summary>
        public string TestMemo { get; set; }

        /// <summary>
        /// 体检科室编号
        /// </summary>
        public int TjLocationID { get; set; }

        /// <summary>
        /// 体检科室名称
        /// </summary>
        public string TjLocationName { get; set; }

        /// <summary>
        /// 体检Package编号
        /// </summary>
        public int TjPackageID { get; set; }

        /// <summary>
        /// 体检状态
        /// </summary>
        public int TjStatus { get; set; }

        /// <summary>
        /// 总量
        /// </summary>
        public double Totality { get; set; }

        /// <summary>
        /// 类型Token编码
        /// </summary>
        public string TypeTokenCode { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitDiag { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitDiagId { get; set; }

        /// <summary>
        /// 单位取药编号
        /// </summary>
        public int UnitTakeId { get; set; }

        /// <summary>
        /// 单位取药名称
        /// </summary>
        public string UnitTakeName { get; set; }

        /// <summary>
        /// 用法编号
        /// </summary>
        public int UsageId { get; set; }

        /// <summary>
        /// 用法名称
        /// </summary>
        public string UsageName { get; set; }

        /// <summary>
        /// 会员Left数量
        /// </summary>
        public int VipLeftCount { get; set; }

        /// <summary>
        /// 会员单价
        /// </summary>
        public double VipPriceDiag { get; set; }
    }
}
