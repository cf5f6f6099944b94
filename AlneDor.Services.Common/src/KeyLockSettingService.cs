/*
 * Places and checks record locks in two ways: through database stored procedures that return lock
 * details, and through a process-wide dictionary shared by every instance of the service.
 * SetUspLockKey and SetUspCheckLocked bind the same four inputs and four blank extra fields, run
 * one anonymous PL/SQL block, and copy three output values into a new PMKeyLockInfo. The
 * dictionary methods map a key to a value (ClearLockByUserId treats the value as a user id), do
 * every read and write under one static monitor, and create the dictionary when it is still null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AlneDor.IServices.Common;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;
using AlneDor.Model;
using System.Linq.Expressions;
using System.Linq;

namespace AlneDor.Services.Common
{
    /// <summary>
    /// 锁定记录设置service
    /// </summary>
    public partial class KeyLockSettingService : DBServiceBase, IKeyLockSettingServices
    {
        /// <summary>
        /// 锁定医嘱信息
        /// </summary>
        public PMKeyLockInfo SetUspLockKey(int lockType, string strKeyValue, int userID, string lockIp)
        {
            PMKeyLockInfo model = new PMKeyLockInfo();
            // The procedure takes named arguments; v_f1 to v_f4 are always sent as empty strings,
            // and the last three arguments are outputs read back after execution.
            string sql = @"begin
                          usplockkey(v_keytypeid => :v_keytypeid,
                                     v_keyvalue => :v_keyvalue,
                                     v_userid => :v_userid,
                                     v_lockip => :v_lockip,
                                     v_f1 => :v_f1,
                                     v_f2 => :v_f2,
                                     v_f3 => :v_f3,
                                     v_f4 => :v_f4,
                                     v_lockid => :v_lockid,
                                     v_lockedid => :v_lockedid,
                                     v_lockhost => :v_lockhost);
                        end;";
            // Parameters go into the helper's own collection, which is then passed back with the
            // statement, so every bind name in the SQL needs a matching AddParameter or
            // AddOutParameter call here.
            ISqlHelper helper = base.DataRepository.SqlHelper;
            helper.AddParameter(":v_keytypeid", lockType);
            helper.AddParameter(":v_keyvalue", strKeyValue);
            helper.AddParameter(":v_userid", userID);
            helper.AddParameter(":v_lockip", lockIp);
            helper.AddParameter(":v_f1", "");
            helper.AddParameter(":v_f2", "");
            helper.AddParameter(":v_f3", "");
            helper.AddParameter(":v_f4", "");
            // Output slots must be registered before ExecuteNonQuery runs; the numbers are passed
            // as they stand.
            helper.AddOutParameter("v_lockid", 112);
            helper.AddOutParameter("v_lockedid", 112);
            helper.AddOutParameter("v_lockhost", 126);
            // The returned count is not used; the outcome comes only from the output parameters
            // below.
            int result = helper.ExecuteNonQuery(sql, helper.Parameters);
            // Each output is turned into text and parsed, so a non-numeric lock id throws
            // FormatException and no model is returned.
            model.LockId = Convert.ToInt32(helper.GetParameterValue("v_lockid").ToString());
            model.LockedId = Convert.ToInt32(helper.GetParameterValue("v_lockedid").ToString());
            model.LockHost = helper.GetParameterValue("v_lockhost").ToString();
            return model;
        }

        /// <summary>
        /// 判断是否锁定
        /// </summary>
        public PMKeyLockInfo SetUspCheckLocked(int lockType, string strKeyValue, int userID, string lockIp)
        {
            // Binding and output handling match SetUspLockKey; only the procedure called differs.
            PMKeyLockInfo model = new PMKeyLockInfo();
            string sql = @"begin
                         uspchecklocked(v_keytypeid => :v_keytypeid,
                         v_keyvalue => :v_keyvalue,
                         v_userid => :v_userid,
                         v_lockip => :v_lockip,
                         v_f1 => :v_f1,
                         v_f2 => :v_f2,
                         v_f3 => :v_f3,
                         v_f4 => :v_f4,
                         v_lockid => :v_lockid,
                         v_lockedid => :v_lockedid,
                         v_lockhost => :v_lockhost);
                         end;";
            ISqlHelper helper = base.DataRepository.SqlHelper;
            helper.AddParameter(":v_keytypeid", lockType);
            helper.AddParameter(":v_keyvalue", strKeyValue);
            helper.AddParameter(":v_userid", userID);
            helper.AddParameter(":v_lockip", lockIp);
            helper.AddParameter(":v_f1", "");
            helper.AddParameter(":v_f2", "");
            helper.AddParameter(":v_f3", "");
            helper.AddParameter(":v_f4", "");
            helper.AddOutParameter("v_lockid", 112);
            helper.AddOutParameter("v_lockedid", 112);
            helper.AddOutParameter("v_lockhost", 126);
            int result = helper.ExecuteNonQuery(sql, helper.Parameters);
            model.LockId = Convert.ToInt32(helper.GetParameterValue("v_lockid").ToString());
            model.LockedId = Convert.ToInt32(helper.GetParameterValue("v_lockedid").ToString());
            model.LockHost = helper.GetParameterValue("v_lockhost").ToString();
            return model;
        }

        #region 锁定Cache
        /// <summary>
        /// 各请求共用 LockDict，读写都在此锁内
        /// </summary>
        private static readonly object LockDictSync = new object();

        /// <summary>
        /// 锁定项目
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Lock(string key, string value)
        {
            // LockDictSync is static like LockDict, so all instances share it; without it two
            // requests could add the same key at once and the Dictionary could throw or be
            // corrupted.
            lock (LockDictSync)
            {
                if (Framework.Common.GlobalDictionary.LockDict == null)
                {
                    Framework.Common.GlobalDictionary.LockDict = new Dictionary<string, string>();
                }

                // An existing key is overwritten: Lock("A","1") then Lock("A","2") leaves A mapped
                // to "2" instead of throwing on a duplicate Add.
                if (!Framework.Common.GlobalDictionary.LockDict.ContainsKey(key))
                {
                    Framework.Common.GlobalDictionary.LockDict.Add(key, value);
                }
                else
                {
                    Framework.Common.GlobalDictionary.LockDict.Remove(key);
                    Framework.Common.GlobalDictionary.LockDict.Add(key, value);
                }
            }
        }

        /// <summary>
        /// 解锁项目
        /// </summary>
        /// <param name="key"></param>
        public void UnLock(string key)
        {
            lock (LockDictSync)
            {
                // A null dictionary or an absent key makes UnLock do nothing, so unlocking twice
                // is harmless.
                if (Framework.Common.GlobalDictionary.LockDict != null)
                {
                    if (Framework.Common.GlobalDictionary.LockDict.ContainsKey(key))
                    {
                        Framework.Common.GlobalDictionary.LockDict.Remove(key);
                    }
                }
            }
        }
        /// <summary>
        /// 判断指定的key是否已经有锁定
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool CheckIsInLockDict(string key)
        {
            lock (LockDictSync)
            {
                // Creating the dictionary here means the lookup below, and the indexer in
                // GetLockDictValue, never run against null.
                if (Framework.Common.GlobalDictionary.LockDict == null)
                    Framework.Common.GlobalDictionary.LockDict = new Dictionary<string, string>();
                if (Framework.Common.GlobalDictionary.LockDict.ContainsKey(key))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 根据Key获取锁定项目的value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetLockDictValue(string key)
        {
            lock (LockDictSync)
            {
                // The same thread takes LockDictSync again inside CheckIsInLockDict, which C#
                // monitors allow; holding the outer lock keeps the key from being removed between
                // the check and the read.
                if (CheckIsInLockDict(key))
                {
                    return Framework.Common.GlobalDictionary.LockDict[key];
                }
                else
                {
                    // An unknown key yields an empty string, which callers cannot tell apart from
                    // a key stored with an empty value.
                    return "";
                }
            }
        }

        /// <summary>
        /// 根据userid清除锁定项目信息
        /// </summary>
        /// <param name="value"></param>
        public void ClearLockByUserId(string value)
        {
            lock (LockDictSync)
            {
                if (Framework.Common.GlobalDictionary.LockDict != null)
                {
                    // Matches are copied to a list first because removing from a Dictionary while
                    // enumerating it throws. Only the argument is trimmed: passing " 12 " removes
                    // entries valued "12" but not entries valued " 12 ". A null argument throws
                    // NullReferenceException.
                    List<KeyValuePair<string, string>> keyList = Framework.Common.GlobalDictionary.LockDict.Where(t => t.Value == value.Trim()).ToList();
                    foreach (KeyValuePair<string, string> keyItem in keyList)
                    {
                        Framework.Common.GlobalDictionary.LockDict.Remove(keyItem.Key);
                    }
                }
            }
        }
        #endregion
    }
}
