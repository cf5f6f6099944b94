using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 协定处方
    /// </summary>
    [Serializable]
    public class BsXdRp : BaseModel
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 费用门诊
        /// </summary>
        public int FeeMzId { get; set; }

        /// <summary>
        /// 类别编码
        /// </summary>
        public string GenreCode { get; set; }

        /// <summary>
        /// 组主
        /// </summary>
        public string GroupMain { get; set; }

        /// <summary>
        /// 组子
        /// </summary>
        public string GroupSub { get; set; }

        /// <summary>
        /// 图标序号
        /// </summary>
        public int IconIndex { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHide { get; set; }

        /// <summary>
        /// 是否仅员工
        /// </summary>
        public bool IsOnlyEmployed { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 开放类型
        /// </summary>
        public int LsOpenType { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 开放类型
        /// </summary>
        public int OpenType { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; } = string.Empty;

        /// <summary>
        /// 用户
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 会员金额
        /// </summary>
        public double VIPAmount { get; set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }
    }
}
