/*
 * A mutable node for a tree view: each node carries an integer ID, a string ParentId, a display
 * name, a string value, selected and enabled flags, a WPF font weight and foreground color, and
 * its own list of child nodes. Nesting nodes through Children builds the hierarchy. ID is an int
 * while ParentId is a string, so any code matching a node to its parent must convert one side.
 */
using System.Collections.Generic;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 功能描述：用于treeView逐级展开
    /// 创建时间：2014-10-09
    /// </summary>
    public class TreeViewNode
    {
        /// <summary>
        /// ID
        /// </summary>
        private int Id;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return Id; }
            set { Id = value; }
        }
        /// <summary>
        /// 父节点ID
        /// </summary>
        private string pid;
        /// <summary>
        /// 父对应（文件夹）节点ID
        /// </summary>
        public string ParentId
        {
            get { return pid; }
            set { pid = value; }
        }
        /// <summary>
        /// 是否选定
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// 是否选定
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string nam;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return nam; }
            set { nam = value; }
        }
        /// <summary>
        /// 是否启用
        /// </summary>
        private bool isUsing;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUsing
        {
            get { return isUsing; }
            set { isUsing = value; }
        }
        /// <summary>
        /// 值
        /// </summary>
        private string value;
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get { return value; }
            // Inside a setter the keyword value is the incoming argument, so this.value is needed
            // to reach the field; without it the argument would be assigned to itself.
            set { this.value = value; }
        }


        /// <summary>
        /// 用于文字ui设置
        /// </summary>
        private System.Windows.FontWeight setFontWeight;
        public System.Windows.FontWeight SetFontWeight
        {
            get { return setFontWeight; }
            set { setFontWeight = value; }
        }

        private System.Windows.Media.Color setForeground;
        /// <summary>
        /// Unless assigned, this holds default(Color), which has all channels zero, alpha included.
        /// </summary>
        public System.Windows.Media.Color SetForeground
        {
            get { return setForeground; }
            set { setForeground = value; }
        }

        /// <summary>
        /// 子节点集合
        /// </summary>
        private List<TreeViewNode> childlist;
        /// <summary>
        /// 子节点集合
        /// </summary>
        public List<TreeViewNode> Children
        {
            get { return childlist; }
            // The setter accepts any list, including null, and replaces the list the constructor
            // created.
            set { childlist = value; }
        }

        public TreeViewNode()
        {
            // New nodes start with an empty list rather than null, so children can be added at
            // once.
            Children = new List<TreeViewNode>();
        }
    }
}
