using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// treeview节点
    /// </summary>
    public class TreeViewNode
    {
        /// <summary>
        /// ID is an int but ParentId is a string, so linking a child to its parent needs a
        /// conversion between the two. The class raises no change notifications, so values set
        /// after binding are not pushed to the screen.
        /// </summary>
        public TreeViewNode()
        {
            // A new node starts with an empty list, so children can be added without a null check,
            // and a leaf has zero children rather than null.
            this.Children = new List<TreeViewNode>();
        }

        /// <summary>
        /// 编码
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父节点ID
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUsing { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set;}

        /// <summary>
        /// 设置字体样式
        /// </summary>
        public FontWeight SetFontWeight { get; set; }

        /// <summary>
        /// 设置字体颜色
        /// </summary>
        public Color SetForeground { get; set; }

        /// <summary>
        /// 节点
        /// </summary>
        public List<TreeViewNode> Children { get; set; }

    }
}
