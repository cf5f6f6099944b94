using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户角色
    /// </summary>
    [Serializable]
    public class BsUserRole : BaseModel
    {
        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public int RoleId { get; set; }
    }
}
