using AlneDor.Model;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.Common
{
    public partial class KeyLockSettingService
    {
        /// <summary>
        /// 自动锁定病人：先解除本用户原有的锁定；别的用户已锁定时不能修改，否则锁定此病人
        /// </summary>
        public LockInfoReturnResult AutoLockValue(int PatId, int UserId)
        {
            // 查看与锁定在同一把锁内，两个用户不会同时锁定同一病人
            lock (LockDictSync)
            {
                LockInfoReturnResult result = new LockInfoReturnResult();
                string lockValue = GetLockDictValue(PatId.ToString());
                ClearLockByUserId(UserId.ToString());
                if (lockValue != "" && lockValue != UserId.ToString())
                {
                    BsUser user = GetModelByID<BsUser>(int.Parse(lockValue));
                    result.CanModify = false;
                    result.Message = string.Format("该病人正被{0}使用，只能查看！", user == null ? lockValue : user.Name);
                    return result;
                }
                Lock(PatId.ToString(), UserId.ToString());
                result.CanModify = true;
                return result;
            }
        }

        /// <summary>
        /// 解除本用户对病人的锁定
        /// </summary>
        public void AutoUnLock(int PatId, int UserId)
        {
            lock (LockDictSync)
            {
                if (GetLockDictValue(PatId.ToString()) == UserId.ToString())
                {
                    UnLock(PatId.ToString());
                }
            }
        }
    }
}
