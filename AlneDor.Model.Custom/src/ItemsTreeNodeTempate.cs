using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 项目树节点
    /// </summary>
    [Serializable]
    public class ItemsTreeNodeTempate : BaseModel
    {
        /// <summary>
        /// Bs项目信息
        /// </summary>
        public AlneDor.Model.BsItem BsItemInfo { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 客户
        /// </summary>
        public string Custom { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// ItemsTree节点明细
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.ItemsTreeNodeTempate> ItemsTreeNodeDtl { get; set; }

        /// <summary>
        /// 节点Lv
        /// </summary>
        public int NodeLv { get; set; }
    }
}
