using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目
    /// </summary>
    [Serializable]
    public class BsTjItem : BaseModel
    {
        /// <summary>
        /// CKMachineID
        /// </summary>
        public int CKMachineID { get; set; }

        /// <summary>
        /// 分类
        /// </summary>
        public int ClassId { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 注解
        /// </summary>
        public string Commentary { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 常用问题
        /// </summary>
        public string CommonProblem { get; set; }

        /// <summary>
        /// DataType
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// 默认结果
        /// </summary>
        public string DefaultResult { get; set; }

        /// <summary>
        /// 英文描述
        /// </summary>
        public string EngDesc { get; set; }

        /// <summary>
        /// 指引提示
        /// </summary>
        public string GuideTips { get; set; }

        /// <summary>
        /// 偏高提示
        /// </summary>
        public string HigherTips { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// IsAutoOver
        /// </summary>
        public bool IsAutoOver { get; set; }

        /// <summary>
        /// 是否打折
        /// </summary>
        public bool IsDiscounts { get; set; }

        /// <summary>
        /// 是否组
        /// </summary>
        public bool IsGroup { get; set; }

        /// <summary>
        /// 是否打印名称
        /// </summary>
        public bool IsPrintName { get; set; }

        /// <summary>
        /// 项目接口
        /// </summary>
        public string ItemInterface { get; set; }

        /// <summary>
        /// 项目价格
        /// </summary>
        public double ItemPrice { get; set; }

        /// <summary>
        /// 项目单位
        /// </summary>
        public string ItemUnit { get; set; }

        /// <summary>
        /// LISCode
        /// </summary>
        public string LISCode { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 下限提示
        /// </summary>
        public string LowerTips { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public string MaxValue { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public string MinValue { get; set; }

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
        /// 打印标签类型
        /// </summary>
        public int PrintTagType { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 参考下限限制
        /// </summary>
        public string ReferLowerLimit { get; set; }

        /// <summary>
        /// 参考上限限制
        /// </summary>
        public string ReferTopLimit { get; set; }

        /// <summary>
        /// 参考类型
        /// </summary>
        public string ReferType { get; set; }

        /// <summary>
        /// 采样类型
        /// </summary>
        public int SamlingType { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 标本
        /// </summary>
        public int SourceId { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 检测说明
        /// </summary>
        public string TestIllustration { get; set; }

        /// <summary>
        /// 检测方法
        /// </summary>
        public string TestMethod { get; set; }

        /// <summary>
        /// 体检诊所
        /// </summary>
        public int TjLocationID { get; set; }

        /// <summary>
        /// 试管类型
        /// </summary>
        public int TubeTypeId { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 危急低限制
        /// </summary>
        public string VeryLowLimit { get; set; }

        /// <summary>
        /// 危急低提示
        /// </summary>
        public string VeryLowTips { get; set; }

        /// <summary>
        /// 危急上限限制
        /// </summary>
        public string VeryTopLimit { get; set; }

        /// <summary>
        /// 危急上限提示
        /// </summary>
        public string VeryTopTips { get; set; }

        /// <summary>
        /// 会员价格
        /// </summary>
        public double VIPPrice { get; set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }

        /// <summary>
        /// ZdyCode
        /// </summary>
        public string ZdyCode { get; set; }
    }
}
