using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 字段修改日志
    /// </summary>
    [Serializable]
    public class LogFieldChanged : BaseModel
    {
        /// <summary>
        /// Field名称
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Filed名称English
        /// </summary>
        public string FiledNameEnglish { get; set; }

        /// <summary>
        /// 新值
        /// </summary>
        public string NewValue { get; set; }

        /// <summary>
        /// 原值
        /// </summary>
        public string OldValue { get; set; }

        /// <summary>
        /// 操作员内容
        /// </summary>
        public string OperContent { get; set; }

        /// <summary>
        /// 操作员日期
        /// </summary>
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 操作员编号（同 OperId）
        /// </summary>
        public int OperID
        {
            get { return OperId; }
            set { OperId = value; }
        }

        /// <summary>
        /// 操作员IP地址
        /// </summary>
        public string OperIP { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员Mac
        /// </summary>
        public string OperMac { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperName { get; set; }

        /// <summary>
        /// 操作员表名称
        /// </summary>
        public string OperTableName { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 操作员类型
        /// </summary>
        public int OperType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 表描述
        /// </summary>
        public string TableDesc { get; set; }

        /// <summary>
        /// 表编号
        /// </summary>
        public int TableID { get; set; }

        /// <summary>
        /// 表名称
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 表号
        /// </summary>
        public int TableNum { get; set; }

        /// <summary>
        /// 表盘亏Filed名称
        /// </summary>
        public string TablePKFiledName { get; set; }

        /// <summary>
        /// 表盘亏值
        /// </summary>
        public string TablePKValue { get; set; }

        /// <summary>
        /// 会员Reckoning收费编号
        /// </summary>
        public int VipReckoningChargeId { get; set; }
    }
}
