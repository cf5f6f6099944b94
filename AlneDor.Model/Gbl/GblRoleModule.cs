using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 角色模块
    /// </summary>
    [Serializable]
    public class GblRoleModule : BaseModel
    {
        /// <summary>
        /// 模块
        /// </summary>
        public int ModuleId { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public int RoleId { get; set; }
    }
}
