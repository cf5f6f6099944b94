using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 策略执行器：按编号与模块读入保存的策略，按时机执行
    /// </summary>
    public abstract class PolicyExecution : IPolicyExecution
    {
        private string _code;
        private MigrationContext _context;
        private readonly List<IPolicy> _policyList = new List<IPolicy>();

        /// <summary>
        /// 读入编号的策略（含其设置），并挂到上下文
        /// </summary>
        protected void Init(string code, MigrationContext context, MigrationModule module)
        {
            _code = code;
            _context = context;
            _policyList.Clear();
            IList<PolicyEntity> entities = MigrationCommon.GetDal<PolicyEntity>().GetList(where => where.Code == code && where.Module == module, false);
            foreach (PolicyEntity entity in entities)
            {
                IPolicy policy = MigrationFactory.GetPolicy(entity.ClassType);
                policy.LoadSetting(code);
                policy.Context = context;
                _policyList.Add(policy);
            }
        }

        /// <summary>
        /// 未初始化时抛出
        /// </summary>
        protected void CheckInit()
        {
            if (_context == null || string.IsNullOrWhiteSpace(_code))
                throw new InvalidOperationException("未初始化");
        }

        /// <summary>
        /// 读入的策略
        /// </summary>
        public IList<IPolicy> PolicyList
        {
            get { return _policyList; }
        }

        /// <summary>
        /// 某一时机的策略
        /// </summary>
        public IEnumerable<IPolicy> GetPolicys(PolicyType type)
        {
            return _policyList.Where(p => p.PolicyType == type).ToList();
        }

        /// <summary>
        /// 依次执行某一时机的策略；一个失败时记错误日志、上下文记为失败，其后的不再执行
        /// </summary>
        public void ExcutePolicys(PolicyType type)
        {
            foreach (IPolicy policy in GetPolicys(type))
            {
                try
                {
                    policy.Run();
                }
                catch (Exception ex)
                {
                    _context.Succeeded = false;
                    _context.Log.Write(_context.RunId, _context.ContextId,
                        "编号为" + _code + "的策略" + policy.GetType().Name + "执行失败：" + ex.Message, LogType.Error, _code);
                    return;
                }
            }
        }

        /// <summary>
        /// 在迁移配置库的一个事务中执行；出错时回滚后抛出
        /// </summary>
        protected static void InTransaction(Action<IDbProvider> action)
        {
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    action(db);
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 在事务中写入策略行并保存各策略的设置
        /// </summary>
        protected void SavePolicys(IDbProvider db, string code, IEnumerable<IPolicy> policies, MigrationModule module)
        {
            foreach (IPolicy policy in policies)
            {
                db.GetDal<PolicyEntity>().Add(new PolicyEntity
                {
                    ClassType = policy.GetType().FullName + "," + policy.GetType().Assembly.FullName,
                    KeyId = Guid.NewGuid().ToString(),
                    Code = code,
                    Module = module
                }, false);
                policy.SaveSetting(code);
            }
        }

        /// <summary>
        /// 在事务中删除策略行，并删除已读入策略的设置
        /// </summary>
        protected void DeletePolicys(IDbProvider db, string code, MigrationModule module)
        {
            foreach (IPolicy policy in _policyList)
                policy.DelSetting(code);
            db.GetDal<PolicyEntity>().Delete(where => where.Code == code && where.Module == module);
        }
    }
}
