using System.Collections.Generic;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    /// <summary>
    /// 树型菜单节点，ItemInfo为节点对应的数据
    /// </summary>
    public class TreeNodeItem<T>
    {
        public TreeNodeItem()
        {
            Children = new List<TreeNodeItem<T>>();
        }

        /// <summary>
        /// 编号
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 上级编号
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 节点数据
        /// </summary>
        public T ItemInfo { get; set; }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<TreeNodeItem<T>> Children { get; set; }
    }
}
