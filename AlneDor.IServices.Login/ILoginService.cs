using System.Collections.Generic;
using System.Collections;
using System;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.IServices.Login
{
    /// <summary>
    /// 登录服务接口
    /// </summary>
    public interface ILoginService
    {
        System.Collections.Generic.List<AlneDor.Model.ViewName> GetLocHouseRoomName(System.Int32 operId);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspHuStoreExpireDateWarningQry> GetHuStoreExpireDateWarning(System.Int32 houseID);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspRoleModuleQry> GetRoleModule(System.Int32 roleID);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspRoleModuleQry> GetRoleChildModule(System.Int32 roleID);
        System.Collections.Generic.IList<AlneDor.Model.BsUser> GetHouseUser(System.Int32 houseID);
        System.Collections.Generic.IList<AlneDor.Model.BsUser> GetRoomUser(System.Int32 roomID);
        AlneDor.Model.BsUser Login(System.String _userCode, System.String _pwd, System.String _hostName, System.String _houseStoreManID);
        AlneDor.Model.BsUser GetUserInfo(System.String userCode);
        void InitQueryable();
        System.Boolean SaveGblRoleModule(System.Collections.Generic.List<AlneDor.Model.Custom.uspGblRoleModule> addLst, System.Collections.Generic.List<AlneDor.Model.Custom.uspGblRoleModule> deleteLst, System.Collections.Generic.List<AlneDor.Model.LogFieldChanged> logFieldChangedList);
        System.Collections.ObjectModel.Collection<AlneDor.Model.Custom.TreeClass<AlneDor.Model.Custom.uspRoleModuleQry>> GetTreeClassList(System.Int32 roleID);
    }
}
