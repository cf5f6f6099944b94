using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 显示模块
    /// </summary>
    [Serializable]
    public class DisplayModule : BaseModel
    {
        /// <summary>
        /// 实体名称
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// 帮助地址
        /// </summary>
        public string HelpAddress { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public new string ID { get; set; }

        /// <summary>
        /// 实例
        /// </summary>
        public string Instance { get; set; }

        /// <summary>
        /// 菜单编号
        /// </summary>
        public int MenuId { get; set; }

        /// <summary>
        /// 路径样式
        /// </summary>
        public System.Windows.Style PathStyle { get; set; }

        /// <summary>
        /// 快捷方式键名称
        /// </summary>
        public string ShortcutKeyName { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 显示为标题（门诊模块的功能按钮直接显示模块）
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
