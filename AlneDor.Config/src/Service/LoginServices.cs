using System.Linq;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.IServices.Login;
using AlneDor.Model.Custom;
using AlneDor.Model;
using Proxy_AlneDor.IServices.Login;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 登录服务（ILoginService）的客户端调用
    /// </summary>
    public static class LoginServices
    {
        static readonly ILoginService Proxy = new ProxyFor_ILoginService();

        public static List<uspHuStoreExpireDateWarningQry> GetHuStoreExpireDateWarning(int houseID)
        {
            return Proxy.GetHuStoreExpireDateWarning(houseID);
        }

        public static List<uspRoleModuleQry> GetRoleModule(int roleID)
        {
            return Proxy.GetRoleModule(roleID);
        }

        public static IList<BsUser> GetRoomUser(int roomID)
        {
            return Proxy.GetRoomUser(roomID);
        }

        public static Collection<TreeClass<uspRoleModuleQry>> GetTreeClassList(int roleID)
        {
            return Proxy.GetTreeClassList(roleID);
        }

        /// <summary>
        /// 用户可登录的科室（登录窗口的视图列表）
        /// </summary>
        public static List<ViewName> GetLocHouseRoomName(int operId)
        {
            return Proxy.GetLocHouseRoomName(operId);
        }

        /// <summary>
        /// 按编码取有效用户，没有时为空用户（ID为0）
        /// </summary>
        public static BsUser GetUserInfo(string userCode)
        {
            return Proxy.GetUserInfo(userCode);
        }

        public static void InitQueryable()
        {
            Proxy.InitQueryable();
        }

        public static bool SaveGblRoleModule(List<uspGblRoleModule> addLst, List<uspGblRoleModule> deleteLst, List<LogFieldChanged> logFieldChangedList)
        {
            return Proxy.SaveGblRoleModule(addLst, deleteLst, logFieldChangedList);
        }

        #region 登录

        /// <summary>
        /// 登录：验证用户，填写当前用户信息（UserProfiles），并设置视图模型的权限判断。
        /// 用户名或密码错误时为null
        /// </summary>
        /// <param name="userCode">用户编码</param>
        /// <param name="password">密码</param>
        /// <param name="locationId">登录科室</param>
        public static BsUser Login(string userCode, string password, int locationId)
        {
            BsUser user = Proxy.Login(userCode, password, Environment.MachineName, string.Empty);
            if (user == null)
                return null;

            UserProfiles.UserID = user.ID;
            UserProfiles.UserCode = user.Code;
            UserProfiles.UserName = user.Name;
            UserProfiles.ThirdUserCode = user.ThirdUserCode ?? string.Empty;
            UserProfiles.DoctorID = user.IsRecipe ? user.ID : 0;
            UserProfiles.UserRoleIDs = user.RoleId.ToString();
            UserProfiles.RegTypeID = user.RegTypeId;
            UserProfiles.OperTime = user.OperTime;
            UserProfiles.IsTjSummary = user.IsTjSummary;
            // 总检权限即可打印体检报告（总检界面同样按 IsTjSummary 判断）
            Global.CanPrintTjReport = user.IsTjSummary;
            UserProfiles.TjLocationID = user.TjLocationID;
            UserProfiles.IsUserInputPY = user.IsUserInputPY;
            UserProfiles.IsUserInputWB = user.IsUserInputWB;
            UserProfiles.IsUserInputCode = user.IsUserInputCode;
            UserProfiles.IsUserInputName = user.IsUserInputName;
            UserProfiles.HostName = Environment.MachineName;

            BsLocation location = DBClientService.GetModelByID<BsLocation>(locationId);
            Global.LocationConfig = location;
            UserProfiles.LocationID = locationId;
            UserProfiles.LocationName = location == null ? string.Empty : location.Name;
            UserProfiles.LocationCode = location == null ? string.Empty : location.Code;
            UserProfiles.LocationAddress = location == null ? string.Empty : location.Address;
            UserProfiles.LocationTelephone = location == null ? string.Empty : location.Phone;
            // 本库的诊所（医院）为医院表的第一行（医院联合体的其他医院在其后加入）
            BsHospital hospital = DBClientService.GetAllList<BsHospital>().OrderBy(t => t.ID).FirstOrDefault();
            UserProfiles.HospitalID = hospital == null ? 0 : hospital.ID;
            UserProfiles.HospitalName = hospital == null ? string.Empty : hospital.Name;
            UserProfiles.HospitalAddress = hospital == null ? string.Empty : hospital.Address;
            UserProfiles.HospitalTelephone = hospital == null ? string.Empty : hospital.Phone;
            UserProfiles.CurHospitalInfo = hospital;
            // 代码表（数据字典，类型编码见 db/47_code_tables.sql）
            Global.LstCheckType = ItemMaster.GetItemContants("0008", false);
            Global.LstUserangeForTj = ItemMaster.GetItemContants("0009", false);
            Global.LstSexForTj = ItemMaster.GetItemContants("0010", false);
            Global.LstFlagType = ItemMaster.GetItemContants("0011", false);
            Global.LstAttachType = ItemMaster.GetItemContants("0012", false);
            Global.LstOverType = ItemMaster.GetItemContants("0013", false);

            // 与权限设置界面一致：有选中子模块的模块也算选中（界面只存勾选变化，上级模块可未存）
            Collection<TreeClass<uspRoleModuleQry>> tree = Proxy.GetTreeClassList(user.RoleId);
            SystemMaintenance.ForeachRoleModule(tree);
            UserProfiles.CurrentAuthority = ToDisplayTree(tree);
            ViewModelBase.ModuleAccessChecker = IsCanAccessModule;
            ViewModelBase.FunctionAccessChecker = IsCanAccessFunction;
            ViewModelBase.WindowOperFunctionLoader = menuId => CommonServices.GetUspWindowOperFunction(menuId, UserProfiles.UserID);
            return user;
        }

        /// <summary>
        /// 角色拥有的模块（一级模块、界面、功能）转为界面模块树：编号为模块编号，标题为模块名称，实例为模块界面的类名（各首页只打开有实例的模块）
        /// </summary>
        private static Collection<TreeClass<DisplayModule>> ToDisplayTree(Collection<TreeClass<uspRoleModuleQry>> tree)
        {
            Collection<TreeClass<DisplayModule>> result = new Collection<TreeClass<DisplayModule>>();
            if (tree == null)
                return result;
            foreach (TreeClass<uspRoleModuleQry> node in tree.Where(t => t.Key.IsChecked))
            {
                result.Add(new TreeClass<DisplayModule>
                {
                    Key = new DisplayModule { ID = node.Key.Code, Title = node.Key.Name, EntityName = node.Key.EntityName, Instance = node.Key.EntityName, MenuId = node.Key.MenuId },
                    Value = ToDisplayTree(node.Value)
                });
            }
            return result;
        }

        /// <summary>
        /// 当前角色的模块树中有无“一级模块/二级模块/功能”（按标题）
        /// </summary>
        private static bool IsCanAccessModule(string firstModule, string secondModule, string function)
        {
            if (UserProfiles.CurrentAuthority == null)
                return false;
            TreeClass<DisplayModule> first = UserProfiles.CurrentAuthority.FirstOrDefault(t => t.Key.Title == firstModule);
            TreeClass<DisplayModule> second = first == null || first.Value == null ? null : first.Value.FirstOrDefault(t => t.Key.Title == secondModule);
            return second != null && second.Value != null && second.Value.Any(t => t.Key.Title == function);
        }

        /// <summary>
        /// 当前用户在视图模型所在窗口（MenuId）有无该功能，无权限且要求提示时提示
        /// </summary>
        private static bool IsCanAccessFunction(ViewModelBase viewModel, System.Enum function, bool isShowMessage)
        {
            int functionId = Convert.ToInt32(function);
            bool result = CommonServices.GetUspWindowOperFunction(viewModel.MenuId, UserProfiles.UserID).Any(t => t.FunctionId == functionId);
            if (!result && isShowMessage)
                MessageBox.Show("你没有权限使用此功能,请与系统管理员联系！", "系统提示");
            return result;
        }

        #endregion
    }
}
