using System.Collections.Generic;
using System;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.IServices.Login
{
    /// <summary>
    /// 自动更新服务接口
    /// </summary>
    public interface IAutoUpdaterServices
    {
        System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.String hostName, System.String hostIp);
        System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.String hostName, System.String hostGuid, System.Int32 customerId);
        System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.String hostName, System.String hostGuid, System.Int32 customerId, System.Int32 versionNum);
        System.Collections.Generic.List<AlneDor.Model.UpVersion> GetUpdateVersion(System.Int32 customerId, System.Int32 versionNum);
        AlneDor.Model.VersionFile GetUpdateVersionFile(System.Int32 versionFileId);
        System.Int32 AddCustomClient(AlneDor.Model.CustomClient client);
        System.Boolean IsRunUpdate();
        System.Collections.Generic.List<AlneDor.Model.VersionFile> GetUpdateVersionFileIds(System.Int32[] versionIds);
        System.Collections.Generic.List<AlneDor.Model.ViewVersionFileConent> GetUpdateVersionFileIds(System.Int32 customerId, System.Int32 versionNum, System.Collections.Generic.List<AlneDor.Model.ViewFileVersionInfo> lstVersion);
        AlneDor.Model.Customer GetCustomerInfo();
        AlneDor.Model.Customer GetCustomer(System.String customerGuid);
        AlneDor.Model.ViewCustomer GetViewCustomer(System.String customerGuid);
        System.Int32 AddLoginLog(AlneDor.Model.LoginLog logInfo);
        System.Boolean UpdateLoginLogQuitDate(System.Int32 id, System.DateTime quitDate);
        System.Boolean IsNewDataBaseAndIIS(System.Int32 customerId);
    }
}
