using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 角色模块权限
    /// </summary>
    [Serializable]
    public class uspGblRoleModule : BaseModel
    {
        public int ModuleId { get; set; }
        public int RoleId { get; set; }
    }
}
