/*
 * Implements a SQL Server data provider for the migration system: it stores a provider's
 * connection key, SQL, a single table with its fields and its attached policies, and runs provider
 * policies to produce data. Initialize sets the code, creates the SqlProviderContext and registers
 * both with the inherited PolicyExecution, and the other members call CheckInit before their work.
 * GetData puts the resolved connection string into that shared context and then runs the
 * BeforeProvider and Providing policy stages, returning whatever Data the context holds
 * afterwards. Each write operation runs inside one database transaction that is rolled back and
 * rethrown on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.DataEngine7.DataMigration.SqlServerMigration;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.SqlServerMigration
{
    /// <summary>
    /// Sql Server数据提供程序，包含对sql server数据处理的一系列操作
    /// </summary>
    public class SqlServerProvider : PolicyExecution, IDataProvider
    {
        /// <summary>
        /// 数据提供程序编码
        /// </summary>
        private string _code = "";
        /// <summary>
        /// sql server数据提供上下文
        /// </summary>
        private SqlProviderContext _providerContext;
        /// <summary>
        /// 策略执行器
        /// </summary>
        private IPolicyExecution _policyExecution;

        #region IDataProvider 成员

        /// <summary>
        /// 初始化Sql Server数据提供程序
        /// </summary>
        /// <param name="code">数据库类型编码</param>
        /// <returns>sql server数据提供程序</returns>
        public IDataProvider Initialize(string code)
        {
            // The code is kept in two places: GetData looks the entity up by the context's
            // ProviderCode, while the other members use _code.
            _code = code;
            _providerContext = new SqlProviderContext(this) { ProviderCode = _code };
            // The same context object is passed to the inherited Init and exposed through
            // ProviderContext, so that state is shared rather than copied.
            this.Init(code, this._providerContext, MigrationModule.Provider);
            return this;
        }

        /// <summary>
        /// 获取要提供给转换系统的数据, 无相关数据时返回null
        /// </summary>
        /// <returns>数据</returns>
        public object GetData()
        {
            this.CheckInit();
            // Null is returned here when no stored provider matches, and again below when the
            // DbKey resolves to an empty connection string; in both cases no policy runs.
            var entity = MigrationCommon.GetDal<SqlProviderEntity>().Get(where => where.Code == _providerContext.ProviderCode);
            if (entity == null)
                return null;
            var connStr = MigrationCommon.GetConnString(entity.DbKey);
            if (string.IsNullOrEmpty(connStr))
                return null;
            // The connection string and key must be on the context before the policy stages run,
            // because those stages receive only this context.
            _providerContext.ConStr = connStr;
            _providerContext.dbKey = entity.DbKey;
            // Order matters: BeforeProvider policies finish before any Providing policy runs.
            this.ExcutePolicys(PolicyType.BeforeProvider);
            this.ExcutePolicys(PolicyType.Providing);
            return _providerContext.Data;
        }

        /// <summary>
        /// 获取数据提供程序参数，通过ui控件传回系统中
        /// 这个Args包含数据提供程序的参数，数据提供程序的策略参数及配置信息
        /// </summary>
        /// <returns>args</returns>
        public ProviderArgs GetProviderArgs()
        {
            this.CheckInit();
            var entity = MigrationCommon.GetDal<SqlProviderEntity>().Get(where => where.Code == _code, false);
            // The comment is read from a separate ProviderEntity record that has the same code,
            // not from the SQL provider entity.
            var args = new SqlProviderArgs() { Code = entity.Code, Comment = MigrationCommon.GetDal<ProviderEntity>().Get(select => select.Code == entity.Code).Comment, DbKey = entity.DbKey, Type = MigrationType.SqlServer };
            // Exactly one table pack holding one table is built, which matches the index-0 shape
            // that SaveProvider and UpdateProviderTableField read back.
            var tablePack = new SqlTablePackInfo() { Sql = entity.Sql };
            var table = new TableInfo() { Comment = entity.TableContent, Name = entity.TableName };
            foreach (var field in entity.Fields)
            {
                var sqlField = new SqlFieldInfo() { CanNull = field.CanNull, Comment = field.Comment, DataType = field.DataType, FieldName = field.FieldName, IsAuto = field.IsAuto, PrimaryKey = field.IsPrimaryKey, Length = field.Length };

                table.Fields.Add(sqlField);
            }
            tablePack.Tables.Add(table);
            args.TablePacks.Add(tablePack);
            // Returns the policies currently held by the base class, not a fresh read of the
            // stored policy records.
            args.Policys = this.PolicyList;
            return args;
        }

        /// <summary>
        /// 保存数据提供程序参数
        /// </summary>
        /// <param name="args">数据提供程序参数</param>
        public void SaveProvider(ProviderArgs args)
        {
            // No CheckInit here; the provider code comes from args.Code, not from _code.
            var sqlArgs = args as SqlProviderArgs;
            var entity = new SqlProviderEntity()
            {
                Code = sqlArgs.Code,
                DbKey = sqlArgs.DbKey,
                Sql = sqlArgs.TablePacks[0].Sql,
                TableContent = sqlArgs.TablePacks[0].Tables[0].Comment,
                TableName = sqlArgs.TablePacks[0].Tables[0].Name
            };

            // Each field row gets a new GUID SubKey and is linked to its provider through
            // ParentCode.
            var subEntitys = sqlArgs.TablePacks[0].Tables[0].Fields.Cast<SqlFieldInfo>().Select(field => new SqlProviderFieldEntity()
            {
                ParentCode = sqlArgs.Code,
                FieldName = field.FieldName,
                Comment = field.Comment,
                IsAuto = field.IsAuto,
                IsPrimaryKey = field.PrimaryKey,
                CanNull = field.CanNull,
                DataType = field.DataType,
                Length = field.Length,
                SubKey = Guid.NewGuid().ToString()
            }).ToList();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    // The provider row, its field rows and its policy rows are inserted in one
                    // transaction, so a failure leaves none of them.
                    db.Begin();
                    db.GetDal<SqlProviderEntity>().Add(entity, false);
                    db.GetDal<SqlProviderFieldEntity>().Add(subEntitys, false);
                    foreach (IPolicy p in sqlArgs.Policys)
                    {
                        PolicyEntity pEntity = new PolicyEntity()
                        {
                            ClassType = p.GetType().FullName + "," + p.GetType().Assembly.FullName,
                            KeyId = System.Guid.NewGuid().ToString(),
                            Code = sqlArgs.Code,
                            Module = MigrationModule.Provider
                        };
                        db.GetDal<PolicyEntity>().Add(pEntity, false);
                        p.SaveSetting(args.Code);
                    }

                    db.Commit();
                }
                catch
                {
                    // Rethrowing after rollback passes the original exception on to the caller.
                    db.Rollback();
                    throw;
                }
            }

        }

        /// <summary>
        /// 删除数据提供程序
        /// </summary>
        public void DeleteProvider()
        {
            this.CheckInit();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();

                    // The field rows and policy records are removed before the provider row
                    // itself, all within the same transaction.
                    db.GetDal<SqlProviderFieldEntity>().Delete(where => where.ParentCode == _code);
                    //删除关联的策略
                    db.GetDal<PolicyEntity>().Delete(where => (where.Code == this._code && where.Module == MigrationModule.Provider));
                    // Settings are removed through the policies loaded into PolicyList, not
                    // through the policy records just deleted.
                    foreach (IPolicy p in this.PolicyList)
                    {
                        p.DelSetting(this._code);
                    }
                    db.GetDal<SqlProviderEntity>().Delete(where => where.Code == _code);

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
        /// 获取数据提供程序中所有的表
        /// </summary>
        /// <returns>所有的表</returns>
        public IList<TableInfo> GetTables()
        {
            this.CheckInit();
            var entity = MigrationCommon.GetDal<SqlProviderEntity>().Get(where => where.Code == _code);
            // Unlike GetProviderArgs, the returned table carries only fields; its Name and Comment
            // stay unset.
            TableInfo table = new TableInfo();
            foreach (var field in entity.Fields)
            {
                var sqlField = new SqlFieldInfo() { CanNull = field.CanNull, Comment = field.Comment, DataType = field.DataType, FieldName = field.FieldName, IsAuto = field.IsAuto, PrimaryKey = field.IsPrimaryKey, Length = field.Length };
                table.Fields.Add(sqlField);
            }
            // The list always holds exactly one table.
            return new List<TableInfo>() { table };
        }

        /// <summary>
        /// 数据提供程序上下文
        /// </summary>
        public FrameWork7.Services.Context.Context ProviderContext
        {
            get
            {
                // This is the same instance that GetData fills with the connection string and that
                // the policies work on.
                return this._providerContext;
            }
        }

        /// <summary>
        /// 更新提供程序策略
        /// </summary>
        /// <param name="policies">策略列表</param>
        public void UpdateProviderPolicy(IList<IPolicy> policies)
        {
            this.CheckInit();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    // The policy set is replaced wholesale: settings for the current PolicyList
                    // are deleted, then every stored policy record for this code and the Provider
                    // module, then each new policy is inserted.
                    foreach (IPolicy p in this.PolicyList)
                    {
                        p.DelSetting(this._code);
                    }
                    db.GetDal<PolicyEntity>().Delete(where => (where.Code == this._code && where.Module == MigrationModule.Provider));
                    foreach (IPolicy p in policies)
                    {
                        PolicyEntity pEntity = new PolicyEntity()
                        {
                            ClassType = p.GetType().FullName + "," + p.GetType().Assembly.FullName,
                            KeyId = System.Guid.NewGuid().ToString(),
                            Code = _code,
                            Module = MigrationModule.Provider
                        };
                        db.GetDal<PolicyEntity>().Add(pEntity, false);
                        // Settings of the new policies are saved under _code, the key DelSetting
                        // uses above.
                        p.SaveSetting(_code);
                    }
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
        /// 更新数据提供程序的表字段
        /// </summary>
        /// <param name="args">数据提供程序参数</param>
        public void UpdateProviderTableField(ProviderArgs args)
        {
            this.CheckInit();
            var sqlArgs = args as SqlProviderArgs;
            // The new rows are built before the transaction opens, each with a fresh SubKey.
            var subEntitys = sqlArgs.TablePacks[0].Tables[0].Fields.Cast<SqlFieldInfo>().Select(field => new SqlProviderFieldEntity()
            {
                ParentCode = sqlArgs.Code,
                FieldName = field.FieldName,
                Comment = field.Comment,
                IsAuto = field.IsAuto,
                IsPrimaryKey = field.PrimaryKey,
                CanNull = field.CanNull,
                DataType = field.DataType,
                Length = field.Length,
                SubKey = Guid.NewGuid().ToString()
            }).ToList();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    // The field rows are replaced rather than merged: all existing rows are
                    // deleted and the new set is inserted, so a failed insert rolls back to the
                    // old fields.
                    db.GetDal<SqlProviderFieldEntity>().Delete(where => where.ParentCode == _code);
                    db.GetDal<SqlProviderFieldEntity>().Add(subEntitys, false);
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }
            }
        }

        #endregion

    }
}
