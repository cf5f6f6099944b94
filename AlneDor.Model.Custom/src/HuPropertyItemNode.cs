using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 库房单据树节点
    /// </summary>
    [Serializable]
    public class HuPropertyItemNode : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 标志
        /// </summary>
        public bool Flag { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 入批次编号
        /// </summary>
        public int InBatchId { get; set; }

        /// <summary>
        /// 入批次号
        /// </summary>
        public string InBatchNo { get; set; }

        /// <summary>
        /// 是否Expanded
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<HuPropertyItemNode> ItemNodeList { get; set; } = new List<HuPropertyItemNode>();

        /// <summary>
        /// 限制日期
        /// </summary>
        public DateTime LimitDate { get; set; }

        /// <summary>
        /// Manu名称
        /// </summary>
        public string ManuName { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 号
        /// </summary>
        public double Num { get; set; }

        /// <summary>
        /// P号
        /// </summary>
        public string PNo { get; set; }

        /// <summary>
        /// 上级编号
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 零售单价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 设置Font体重
        /// </summary>
        public System.Windows.FontWeight SetFontWeight { get; set; }

        /// <summary>
        /// 设置Foreground
        /// </summary>
        public System.Windows.Media.Color SetForeground { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 库存单价
        /// </summary>
        public double StockPrice { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }
    }
}
