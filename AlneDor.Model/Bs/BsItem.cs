using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 收费项目
    /// </summary>
    [Serializable]
    public class BsItem : BaseModel
    {
        /// <summary>
        /// 批次号
        /// </summary>
        public int BatchNo { get; set; }

        /// <summary>
        /// BsChangTjitem
        /// </summary>
        public List<BsTjItem> BsChangTjitem { get; set; }

        /// <summary>
        /// BsXdRpID
        /// </summary>
        public int BsXdRpID { get; set; }

        /// <summary>
        /// ChargeRatio
        /// </summary>
        public string ChargeRatio { get; set; }

        /// <summary>
        /// 分类
        /// </summary>
        public int ClassID { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 常用名称
        /// </summary>
        public string CommonName { get; set; }

        /// <summary>
        /// 常用名称
        /// </summary>
        public int CommonNameId { get; set; }

        /// <summary>
        /// 煎法类型
        /// </summary>
        public string CookType { get; set; }

        /// <summary>
        /// 天数
        /// </summary>
        public int Days { get; set; }

        /// <summary>
        /// 默认体检项目编码
        /// </summary>
        public string DefaultTjItemCode { get; set; }

        /// <summary>
        /// 用量
        /// </summary>
        public int Dosage { get; set; }

        /// <summary>
        /// 药品功效
        /// </summary>
        public string DrugEfficacy { get; set; }

        /// <summary>
        /// 药品剂型
        /// </summary>
        public int DrugFormId { get; set; }

        /// <summary>
        /// DrugInfoId
        /// </summary>
        public int DrugInfoId { get; set; }

        /// <summary>
        /// 药品说明书
        /// </summary>
        public string DrugInstruction { get; set; }

        /// <summary>
        /// 药品禁忌
        /// </summary>
        public string DrugTaboos { get; set; }

        /// <summary>
        /// 疗程
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// 英文描述
        /// </summary>
        public string EngDesc { get; set; }

        /// <summary>
        /// 费用门诊
        /// </summary>
        public int FeeMzId { get; set; }

        /// <summary>
        /// 频次
        /// </summary>
        public int FrequencyId { get; set; }

        /// <summary>
        /// 组主
        /// </summary>
        public int GroupMainId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否BP
        /// </summary>
        public bool IsBP { get; set; }

        /// <summary>
        /// 是否检查
        /// </summary>
        public bool IsCheck { get; set; }

        /// <summary>
        /// 是否打折
        /// </summary>
        public bool IsDiscounts { get; set; }

        /// <summary>
        /// 是否首推荐
        /// </summary>
        public bool IsFirstRecommend { get; set; }

        /// <summary>
        /// 是否仅系统
        /// </summary>
        public bool IsOnlyForSys { get; set; }

        /// <summary>
        /// 是否打印名称
        /// </summary>
        public bool IsPrintName { get; set; }

        /// <summary>
        /// 是否处方禁用
        /// </summary>
        public bool IsRpForbid { get; set; }

        /// <summary>
        /// 是否协定处方
        /// </summary>
        public bool IsXdRp { get; set; }

        /// <summary>
        /// ItemNumber
        /// </summary>
        public int ItemNumber { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 长描述
        /// </summary>
        public string LongDesc { get; set; }

        /// <summary>
        /// LsGfType
        /// </summary>
        public int LsGfType { get; set; }

        /// <summary>
        /// 组类型
        /// </summary>
        public int LsGroupType { get; set; }

        /// <summary>
        /// 处方类型
        /// </summary>
        public int LsRpType { get; set; }

        /// <summary>
        /// 厂家
        /// </summary>
        public int ManuId { get; set; }

        /// <summary>
        /// 医保编码
        /// </summary>
        public string MedicalCode { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public int ModiOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 其他编码
        /// </summary>
        public string OtherCode { get; set; }

        /// <summary>
        /// 价格诊疗
        /// </summary>
        public double PriceDiag { get; set; }

        /// <summary>
        /// 价格出
        /// </summary>
        public double PriceOut { get; set; }

        /// <summary>
        /// 打印编码
        /// </summary>
        public int PrintCode { get; set; }

        /// <summary>
        /// ProdCategoryCode
        /// </summary>
        public string ProdCategoryCode { get; set; }

        /// <summary>
        /// 省份编码
        /// </summary>
        public string ProvinceCode { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 采样类型
        /// </summary>
        public int SamlingType { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 笔画编码
        /// </summary>
        public string StrokeCode { get; set; }

        /// <summary>
        /// TAX
        /// </summary>
        public string TAX { get; set; }

        /// <summary>
        /// 有效期月
        /// </summary>
        public int TermMonth { get; set; }

        /// <summary>
        /// 有效期年
        /// </summary>
        public int TermYear { get; set; }

        /// <summary>
        /// 体检诊所
        /// </summary>
        public int TjLocationID { get; set; }

        /// <summary>
        /// 体检诊所名称
        /// </summary>
        public string TjLocationName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double Totality { get; set; }

        /// <summary>
        /// 模板
        /// </summary>
        public int TpId { get; set; }

        /// <summary>
        /// 单位诊疗
        /// </summary>
        public string UnitDiag { get; set; }

        /// <summary>
        /// 单位诊疗
        /// </summary>
        public int UnitDiagId { get; set; }

        /// <summary>
        /// 单位取药
        /// </summary>
        public int UnitTakeId { get; set; }

        /// <summary>
        /// 单位取药名称
        /// </summary>
        public string UnitTakeName { get; set; }

        /// <summary>
        /// 用法
        /// </summary>
        public int UsageId { get; set; }

        /// <summary>
        /// 会员价格
        /// </summary>
        public double VIPPrice { get; set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }

        /// <summary>
        /// 协定处方
        /// </summary>
        public int XdRpID { get; set; }
    }
}
