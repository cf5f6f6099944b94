/*
 * Acts as a facade over a migration configuration store. It reads and writes migration plans with
 * their sub-plans, data sources (providers), targets (operators), the mappings that link them,
 * lock records and per-plan log-type settings. Data access goes through IDbProvider and IDal
 * obtained from MigrationCommon, while plan logs are read from a separate log database through
 * LogDb. Most writes that touch several tables run between Begin and Commit, and call Rollback and
 * rethrow on failure. Provider and operator objects are resolved by reading the stored Type for a
 * code, asking MigrationFactory for a matching implementation and calling Initialize(code).
 * Type-specific settings are then saved, updated or deleted through that object.
 */
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Helper;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// Holds no fields, so each method gets its data access from MigrationCommon or LogDb when it
    /// is called.
    /// </summary>
    public class MigrationProject
    {
        /// <summary>
        /// 获取计划对象
        /// </summary>
        /// <param name="code">计划编号</param>
        /// <returns>计划对象</returns>
        public MigrationPlanEntity GetPlan(string code)
        {
            MigrationPlanEntity entity = MigrationCommon.GetDal<MigrationPlanEntity>()
                .Get(where => where.PlanCode == code, false);
            // Sub-plans live in their own table keyed by PlanCode, so they are fetched with the
            // same code and attached to the plan; SavePlan and UpdatePlan write SubPlans back to
            // that table.
            IList<MigrationPlanSubEntity> subs=MigrationCommon.GetDal<MigrationPlanSubEntity>().GetList(where => where.PlanCode == code, false);
            entity.SubPlans = subs;
            return entity;
        }

        /// <summary>
        /// 获取已锁定的计划列表
        /// </summary>
        /// <returns>计划列表</returns>
        public List<LockContainerEntity> getLockedPlan()
        {
            // ToList reads every lock row inside the using block, before the provider is disposed.
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                IQuery<LockContainerEntity> ss = provider.GetQuery<LockContainerEntity>();
                return ss.ToList();
            }
        }

        /// <summary>
        /// Removes the lock row whose KeyId equals strKey and returns true whenever Delete does not
        /// throw, whether or not a row matched.
        /// </summary>
        public bool UnchainPlan(string strKey)
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                provider.GetDal<LockContainerEntity>().Delete(where => where.KeyId == strKey);
                return true;
            }
        }

        /// <summary>
        /// 获取计划列表
        /// </summary>
        /// <returns>计划列表</returns>
        public IList<MigrationPlanEntity> GetPlanList()
        {
            // Returns plan header rows only; no SubPlans are attached here, unlike GetPlan for a
            // single plan.
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                return provider.GetQuery<MigrationPlanEntity>()
                    .Select(a => a)
                    .ToList();
            }
        }
        /// <summary>
        /// 获取计划日志类型列表
        /// </summary>
        /// <returns>计划日志类型列表</returns>
        public IList<PlanLogTypeEntity> GetPlanLogTypeList()
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                return provider.GetQuery<PlanLogTypeEntity>()
                    .Select(a => a)
                    .ToList();
            }
        }

       /// <summary>
       /// Stores whether a given log type is written for a plan as one row per (PlanCode, logType)
       /// pair, replacing any earlier row for that pair; every call gives the row a new GUID as ID.
       /// </summary>
       public void addAndUpdatePlanLogType(string pPlanCode, LogType pType,bool isW)
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                PlanLogTypeEntity entity = new PlanLogTypeEntity() {
                    ID = System.Guid.NewGuid().ToString(),
                    isWrite =isW,
                    logType = pType,
                    PlanCode = pPlanCode
                };
                // Begin comes before the delete so the removal of the old row and the insert of
                // the new one are committed together; this method has no catch, so no Rollback is
                // called here on failure.
                provider.Begin();
                // Deleting by both plan code and log type first means repeated calls for the same
                // pair leave a single row instead of adding duplicates.
                provider.GetDal<PlanLogTypeEntity>().Delete(w => w.PlanCode == pPlanCode && w.logType == pType);
                provider.GetDal<PlanLogTypeEntity>().Add(entity);
                provider.Commit();
            }
        }

        /// <summary>
        /// 更新计划
        /// </summary>
        /// <param name="oldEntity">原始计划</param>
        /// <param name="newEntity">新计划信息</param>
        public void UpdatePlan(MigrationPlanEntity oldEntity, MigrationPlanEntity newEntity)
        {
            // Replaces a plan by deleting all rows under oldEntity.PlanCode and inserting
            // newEntity, so the plan code may change: with old code P1 and new code P2, the P1
            // header and sub-plans are removed and P2 is inserted in the same transaction.
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    provider.Begin();
                    //删除原始文件
                    provider.GetDal<MigrationPlanSubEntity>().Delete(where => where.PlanCode == oldEntity.PlanCode);
                    // Sub-plans are removed before the plan header, the same order DeletePlan
                    // uses.
                    provider.GetDal<MigrationPlanEntity>().Delete(where => where.PlanCode == oldEntity.PlanCode);
                    //保存新文件
                    provider.GetDal<MigrationPlanEntity>().Add(newEntity);
                    // Adds the whole SubPlans collection in one call; these rows keep whatever
                    // PlanCode they already carry.
                    provider.GetDal<MigrationPlanSubEntity>().Add(newEntity.SubPlans);
                    provider.Commit();
                }
                catch (System.Exception)
                {
                    // Rollback undoes the partial delete or insert, and the bare throw rethrows
                    // the original exception with its stack trace.
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 保存计划
        /// </summary>
        /// <param name="entity">计划对象</param>
        public void SavePlan(MigrationPlanEntity entity)
        {
            // Inserts the plan header and its sub-plans without checking whether the code already
            // exists; PlanIsExist is the separate check for that.
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    provider.Begin();
                    provider.GetDal<MigrationPlanEntity>().Add(entity);
                    provider.GetDal<MigrationPlanSubEntity>().Add(entity.SubPlans);
                    provider.Commit();
                }
                catch (System.Exception)
                {
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取迁移包含的映射关系列表
        /// </summary>
        public IList<MappingEntity> GetMappings()
        {
            // Returns every mapping row, each linking a ProviderCode to an OperatorCode under its
            // own MappingCode.
            IQuery<MappingEntity> q = MigrationCommon.GetDbProvider().GetQuery<MappingEntity>();
            return q.Select(a => a).ToList();
        }

        /// <summary>
        /// 计划是否存在
        /// </summary>
        /// <param name="code">计划编号</param>
        /// <returns>计划是否存在</returns>
        public bool PlanIsExist(string code)
        {
            IDal<MigrationPlanEntity> dal = MigrationCommon.GetDal<MigrationPlanEntity>();
            // True when at least one plan row has this code.
            return dal.Count(a => a.PlanCode == code, false) > 0;
        }

        /// <summary>
        /// 删除计划
        /// </summary>
        /// <param name="code">计划编号</param>
        public void DeletePlan(string code)
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {

                    // Both deletes share one transaction, so a failure removing the header also
                    // restores the sub-plans.
                    provider.Begin();

                    provider.GetDal<MigrationPlanSubEntity>().Delete(where => where.PlanCode == code);
                    provider.GetDal<MigrationPlanEntity>().Delete(where => where.PlanCode == code);

                    provider.Commit();
                }
                catch
                {
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取计划日志列表
        /// </summary>
        /// <param name="code">计划编号</param>
        /// <returns>日志列表</returns>
        public IList<LogPlanEntity> GetPlanLog(string code)
        {
            // Plan logs are queried from the log database returned by LogDb, not from the
            // migration store used elsewhere in this class.
            IQuery<LogPlanEntity> q = LogDb.GetLogDbProvider().GetQuery<LogPlanEntity>();
            return q.Where(a => a.PlanCode == code).ToList();
        }

        /// <summary>
        /// 获取数据源参数对象
        /// </summary>
        /// <param name="code">数据源编号</param>
        /// <returns>参数对象</returns>
        public ProviderArgs GetProviderArgs(string code)
        {
            // Resolves the type-specific provider through GetProvider and asks it for its stored
            // parameters.
            IDataProvider provider = GetProvider(code);
            return provider.GetProviderArgs();
        }

        /// <summary>
        /// 数据源是否存在
        /// </summary>
        /// <param name="code">数据源编号</param>
        /// <returns>数据源是否存在</returns>
        public bool ProviderIsExist(string code)
        {
            IDal<ProviderEntity> dal = MigrationCommon.GetDal<ProviderEntity>();

            // True when at least one provider row has this code.
            return dal.Count(a => a.Code == code) > 0;
        }

        /// <summary>
        /// 保存数据源
        /// </summary>
        /// <param name="args">数据源参数对象</param>
        public void SaveProvider(ProviderArgs args)
        {
            // Writes the common provider row (Code, Comment, Type) and then lets the
            // implementation for args.Type save its own details.
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    provider.Begin();

                    IDal<ProviderEntity> dal = provider.GetDal<ProviderEntity>();
                    ProviderEntity entity = new ProviderEntity
                    {
                        Code = args.Code,
                        Comment = args.Comment,
                        Type = args.Type,
                    };
                    dal.Add(entity);

                    IDataProvider dp = MigrationFactory.GetProvider(args.Type);

                    // Commit runs only after dp.SaveProvider returns; if it throws, the catch
                    // rolls back the ProviderEntity insert.
                    dp.SaveProvider(args);

                    provider.Commit();

                }
                catch (System.Exception)
                {
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取数据源列表
        /// </summary>
        /// <returns>数据源列表</returns>
        public IList<ProviderEntity> GetProviderList()
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                return provider.GetQuery<ProviderEntity>()
                    .Select(a => a)
                    .ToList();
            }
        }

        /// <summary>
        /// 获取数据源对象
        /// </summary>
        /// <param name="code">数据源编号</param>
        /// <returns>数据源对象</returns>
        public IDataProvider GetProvider(string code)
        {
            // Returns null for an unknown code instead of reading a missing row.
            if (!ProviderIsExist(code))
                return null;

            IDal<ProviderEntity> dal = MigrationCommon.GetDal<ProviderEntity>();

            // Reads only the Type column of the matching row and converts it to MigrationType with
            // ToEnum, which selects the implementation MigrationFactory builds.
            MigrationType type = dal.Get(select => select.Type,
                where => where.Code == code)
                .ToEnum<MigrationType>();

            IDataProvider provider = MigrationFactory.GetProvider(type);
            // Initialize binds the new instance to this code, and its result is what callers
            // receive.
            return provider.Initialize(code);
        }

        /// <summary>
        /// 删除数据源
        /// </summary>
        /// <param name="code">数据源编号</param>
        public void DeleteProvider(string code)
        {
            // Refuses to delete a provider while any mapping still names it as ProviderCode; this
            // check runs before any transaction is opened.
            IDal<MappingEntity> md = MigrationCommon.GetDal<MappingEntity>();

            if (md.GetList(where => where.ProviderCode == code, false).Count > 0)
                throw new System.Exception("有目标源引用到本数据源，无法删除");

            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {

                    provider.Begin();
                    // The type-specific cleanup runs first, then the common provider row is
                    // deleted, all inside the same Begin/Commit.
                    GetProvider(code).DeleteProvider();
                    IDal<ProviderEntity> dal = provider.GetDal<ProviderEntity>();
                    dal.Delete(where => where.Code == code);
                    provider.Commit();
                }
                catch
                {
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新数据源对象的策略表
        /// </summary>
        /// <param name="code">数据源编号</param>
        /// <param name="policies">策略列表</param>
        public void UpdateProviderPolicy(string code, IList<IPolicy> policies)
        {
            // Delegates the policy update to the type-specific provider resolved by code.
            GetProvider(code).UpdateProviderPolicy(policies);
        }

        public void UpdateProviderTableField(ProviderArgs args)
        {
            // Resolves the provider by args.Code and delegates the table and field update to it.
            GetProvider(args.Code).UpdateProviderTableField(args);
        }

        /// <summary>
        /// 目标源是否存在
        /// </summary>
        /// <param name="code">编号</param>
        /// <returns>bool</returns>
        public bool OperatorIsExist(string code)
        {
            // True when at least one operator row has this code.
            IDal<OperatorEntity> dal = MigrationCommon.GetDal<OperatorEntity>();

            return dal.Count(a => a.Code == code) > 0;
        }

        /// <summary>
        /// 获取目标源对象
        /// </summary>
        /// <param name="code">目标源编号</param>
        /// <returns>目标源对象</returns>
        public IDataOperator GetOperator(string code)
        {
            IDal<OperatorEntity> dal = MigrationCommon.GetDal<OperatorEntity>();

            // Reads the operator row for this code and uses its Type to pick the implementation
            // from MigrationFactory.
            MigrationType type = dal.Get(where => where.Code == code).Type;

            IDataOperator op = MigrationFactory.GetOperator(type);
            return op.Initialize(code);
        }

        /// <summary>
        /// 获取目标源信息
        /// </summary>
        /// <param name="code">目标源编号</param>
        /// <returns>目标源信息</returns>
        public OperatorArgs GetOperatorArgs(string code)
        {
            // Resolves the type-specific operator through GetOperator and asks it for its stored
            // information.
            IDataOperator op = GetOperator(code);
            return op.GetOperatorArgs();
        }

        /// <summary>
        /// 保存目标源
        /// </summary>
        /// <param name="providerCode">数据源编号</param>
        ///<param name="args">目标源信息</param>
        public void SaveOperator(string providerCode, OperatorArgs args)
        {
            // Saving an operator also creates the mapping that ties it to providerCode, then
            // writes the common operator row and the type-specific details.
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    provider.Begin();

                    // MappingCode is a new GUID, so each save produces a distinct mapping; plan
                    // sub-plans refer to that MappingCode, as the join in DeleteOperator shows.
                    MappingEntity map = new MappingEntity
                    {
                        Comment = args.Comment,
                        OperatorCode = args.Code,
                        ProviderCode = providerCode,
                        MappingCode = System.Guid.NewGuid().ToString()
                    };
                    IDal<MappingEntity> md = MigrationCommon.GetDal<MappingEntity>();
                    md.Add(map);

                    IDal<OperatorEntity> dal = provider.GetDal<OperatorEntity>();
                    OperatorEntity entity = new OperatorEntity
                    {
                        Code = args.Code,
                        Comment = args.Comment,
                        Type = args.Type,
                    };
                    dal.Add(entity);

                    // The implementation is chosen by args.Type, the same value stored in the
                    // operator row that GetOperator later reads.
                    IDataOperator op = MigrationFactory.GetOperator(args.Type);
                    op.SaveOperator(args);

                    provider.Commit();

                }
                catch (System.Exception)
                {
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 删除目标源
        /// </summary>
        /// <param name="code">目标源编号</param>
        public void DeleteOperator(string code)
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                IQuery<MappingEntity> mq = provider.GetQuery<MappingEntity>();
                IQuery<MigrationPlanSubEntity> msq = provider.GetQuery<MigrationPlanSubEntity>();
                // Joins sub-plans to mappings on MappingCode and keeps the sub-plans whose mapping
                // targets this operator; for example, a sub-plan whose MappingCode belongs to a
                // mapping with OperatorCode equal to code blocks the delete.
                IQueryable<MigrationPlanSubEntity> con = msq.Join(mq, a => a.MappingCode, b => b.MappingCode, (a, b) => new { a, b })
                    .Where(h => h.b.OperatorCode == code)
                    .Select(h => h.a);
                // Any match raises an exception before the transaction starts, so nothing is
                // deleted.
                if (con.ToList().Count > 0)
                    throw new System.Exception("有计划包含了本目标源，无法删除");

                try
                {

                    provider.Begin();
                    // Type-specific cleanup runs first, then every mapping with this OperatorCode
                    // is removed for any provider, and finally the operator row.
                    GetOperator(code).DeleteOperator();
                    MigrationCommon.GetDal<MappingEntity>().Delete(where => where.OperatorCode == code);
                    MigrationCommon.GetDal<OperatorEntity>().Delete(where => where.Code == code);
                    provider.Commit();

                }
                catch
                {
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新目标源对象的策略表
        /// </summary>
        /// <param name="code">目标源编号</param>
        /// <param name="policies">策略字段列表</param>
        public void UpdateOperatorPolicy(string code, IList<IPolicy> policies)
        {
            // Delegates the policy update to the type-specific operator resolved by code.
            GetOperator(code).UpdateOperatorPolicy(policies);
        }

        /// <summary>
        /// 更新目标源的关系
        /// </summary>
        /// <param name="code">目标源编号</param>
        /// <param name="ralation">关系对象</param>
        public void UpdateOperatorRalation(string code,Ralation ralation)
        {
            // Delegates the relation update to the type-specific operator resolved by code.
            GetOperator(code).UpdateOperatorRation(ralation);
        }

        /// <summary>
        /// Returns every operator row; ToList runs before the provider is disposed.
        /// </summary>
        public IList<OperatorEntity> GetOperatorList()
        {
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                return provider.GetQuery<OperatorEntity>()
                    .Select(a => a)
                    .ToList();
            }
        }

    }
}
