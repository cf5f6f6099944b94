using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 单据树节点
    /// </summary>
    [Serializable]
    public class PropertyItemNode : BaseModel
    {
        public string Code { get; set; }

        public bool Flag { get; set; }

        public int InBatchId { get; set; }

        public string InBatchNo { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        public DateTime LimitDate { get; set; }

        public string ManuName { get; set; }

        public string Name { get; set; }

        public string PNo { get; set; }

        public FontWeight SetFontWeight { get; set; }

        public Color SetForeground { get; set; }

        public string Spec { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public List<PropertyItemNode> Children { get; set; }

        public string ParentId { get; set; }

        public double RetailPrice { get; set; }

        public double StockPrice { get; set; }

        public double Num { get; set; }
    }
}
