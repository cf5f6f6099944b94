using AlneDor.IServices.Common;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.Common;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 记录加锁服务（IKeyLockSettingServices）的客户端调用
    /// </summary>
    public static class KeyLockSetting
    {
        static readonly IKeyLockSettingServices Proxy = new ProxyFor_IKeyLockSettingServices();

        public static LockInfoReturnResult AutoLockValue(int PatId, int UserId)
        {
            return Proxy.AutoLockValue(PatId, UserId);
        }

        public static void AutoUnLock(int PatId, int UserId)
        {
            Proxy.AutoUnLock(PatId, UserId);
        }

        public static bool CheckIsInLockDict(string key)
        {
            return Proxy.CheckIsInLockDict(key);
        }

        public static string GetLockDictValue(string key)
        {
            return Proxy.GetLockDictValue(key);
        }

        public static void Lock(string key, string value)
        {
            Proxy.Lock(key, value);
        }

        public static void UnLock(string key)
        {
            Proxy.UnLock(key);
        }
    }
}
