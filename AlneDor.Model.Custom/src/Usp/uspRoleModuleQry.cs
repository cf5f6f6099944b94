using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 角色模块查询结果
    /// </summary>
    [Serializable]
    public class uspRoleModuleQry : BaseModel
    {
        /// <summary>
        /// 模块编号（如 A2）
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 上级模块
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 界面类名
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// 菜单编号
        /// </summary>
        public int MenuId { get; set; }

        /// <summary>
        /// 角色是否拥有
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
