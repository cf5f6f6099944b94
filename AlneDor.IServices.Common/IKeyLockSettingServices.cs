using System;
using System.Collections.Generic;

namespace AlneDor.IServices.Common
{
    /// <summary>
    /// 业务加锁服务接口
    /// </summary>
    public interface IKeyLockSettingServices
    {
        void Lock(string key,string value);
        bool CheckIsInLockDict(string key);
        void UnLock(string key);
        string GetLockDictValue(string key);
        void ClearLockByUserId(string value);
        void AutoUnLock(int PatId,int UserId);
        AlneDor.Model.Parameter.LockInfoReturnResult AutoLockValue(int PatId,int UserId);
    }
}
