using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.Model.Custom;

namespace AlneDor.Services.Login
{
    public partial class LoginService
    {
        /// <summary>
        /// 药房（库房）中近效期与已过期的库存
        /// </summary>
        public List<uspHuStoreExpireDateWarningQry> GetHuStoreExpireDateWarning(int houseID)
        {
            return QueryEntity<uspHuStoreExpireDateWarningQry>(new { HouseID = houseID });
        }

        /// <summary>
        /// 全部模块，IsChecked 为角色是否拥有
        /// </summary>
        public List<uspRoleModuleQry> GetRoleModule(int roleID)
        {
            return QueryEntity<uspRoleModuleQry>(new { RoleID = roleID });
        }

        /// <summary>
        /// 角色拥有的模块
        /// </summary>
        public List<uspRoleModuleQry> GetRoleChildModule(int roleID)
        {
            return GetRoleModule(roleID).FindAll(t => t.IsChecked);
        }

        /// <summary>
        /// 角色的模块树（全部模块，按上级模块分层）
        /// </summary>
        public Collection<TreeClass<uspRoleModuleQry>> GetTreeClassList(int roleID)
        {
            return GetChildTree(GetRoleModule(roleID), 0);
        }

        private static Collection<TreeClass<uspRoleModuleQry>> GetChildTree(List<uspRoleModuleQry> modules, int parentId)
        {
            var tree = new Collection<TreeClass<uspRoleModuleQry>>();
            foreach (var module in modules.Where(t => t.ParentId == parentId).OrderBy(t => t.MenuId))
            {
                tree.Add(new TreeClass<uspRoleModuleQry> { Key = module, Value = GetChildTree(modules, module.ID) });
            }
            return tree;
        }
    }
}
