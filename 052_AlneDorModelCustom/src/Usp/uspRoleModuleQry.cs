using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 角色模块查询结果
    /// </summary>
    [Serializable]
    public class uspRoleModuleQry : BaseModel
    {
    }
}
