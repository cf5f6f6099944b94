/*
 * Implements a SQL Server data provider whose setup is stored as a tree of rows: one provider row
 * holding a database key, packs that each carry a SQL text, tables per pack and fields per table,
 * plus policy rows filed under the provider code and the Provider module. Initialize must run
 * first; it records the code and builds the shared SqlProviderContext. GetData fills that context
 * with the connection string and database key, then runs the BeforeProvider and Providing policy
 * stages and returns whatever they left in the context's Data. SaveProvider, DeleteProvider,
 * UpdateProviderPolicy and UpdateProviderTableField each do their writes on one database provider
 * between Begin and Commit, and roll back and rethrow on any exception. Every public method that
 * reads the code throws ArgumentNullException while it is empty or whitespace; SaveProvider takes
 * its code from its argument instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.Context;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.SqlServerMigration
{
    /// <summary>
    /// SqlServer多库数据源
    /// </summary>
    public class MultSqlServerProvider : PolicyExecution, IDataProvider
    {
        /// <summary>
        /// 提供者上下文
        /// </summary>

        private SqlProviderContext _providerContext;

        /// <summary>
        /// Stays empty until Initialize runs, which is what the IsNullOrWhiteSpace guards in the
        /// other methods test for.
        /// </summary>
        private string _code = "";

        /// <summary>
        /// 初始化数据源执行程序
        /// </summary>
        /// <param name="code">设定代号</param>
        /// <returns>返回数据提供者</returns>
        public IDataProvider Initialize(string code)
        {
            _code = code;
            // The context gets a reference back to this provider and is exposed through
            // ProviderContext; GetData later writes the connection string and database key into
            // it.
            _providerContext = new SqlProviderContext(this) { ProviderCode = _code };
            // Hands the code, the context and the Provider module to the base class setup; the
            // policies run in GetData and the PolicyList read by other methods belong to that base
            // class.
            Init(code, _providerContext, MigrationModule.Provider);
            return this;
        }

        /// <summary>
        /// 返回数据结果集
        /// </summary>
        /// <returns>返回数据结果集</returns>
        public object GetData()
        {
            if (string.IsNullOrWhiteSpace(_code))
            {
                throw new ArgumentNullException();
            }
            var dal = MigrationCommon.GetDal<MultSqlProviderEntity>();
            // Looks up the stored provider row by the code held in the context, which Initialize
            // set equal to _code.
            var pro = dal.Get(where => where.Code == _providerContext.ProviderCode);
            var connStr = MigrationCommon.GetConnString(pro.DbKey);
            _providerContext.ConStr = connStr;
            _providerContext.dbKey = pro.DbKey;
            // The connection string and database key are stored first, so both policy stages run
            // with them already in the context; BeforeProvider always runs before Providing.
            ExcutePolicys(PolicyType.BeforeProvider);
            //开始执行数据源
            ExcutePolicys(PolicyType.Providing);
            // GetData never assigns Data itself, so the result is only what the policy stages put
            // there.
            return _providerContext.Data;
        }


        /// <summary>
        /// 获取数据源参数
        /// </summary>
        /// <returns>数据源参数</returns>
        public ProviderArgs GetProviderArgs()
        {
            if (string.IsNullOrWhiteSpace(_code))
            {
                throw new ArgumentNullException();
            }
            var dal = MigrationCommon.GetDal<MultSqlProviderEntity>();
            var entity = dal.Get(where => where.Code == _code, false);
            // The comment comes from a separate ProviderEntity row with the same code, and the
            // policies are the ones this instance holds in memory, not rows read from the policy
            // table.
            var pArgs = new SqlProviderArgs
            {
                Code = entity.Code,
                Comment = MigrationCommon.GetDal<ProviderEntity>().Get(select => select.Code == entity.Code, false).Comment,
                Type = MigrationType.MultipleSqlServer,
                DbKey = entity.DbKey,
                Policys = PolicyList
            };
            //固定读取第一层
            foreach (var tablePack in entity.Packs)
            {
                // Each stored pack becomes one SqlTablePackInfo with its SQL, and its tables and
                // fields are copied into it, turning the row tree back into the argument shape
                // that SaveProvider accepts.
                var pack = new SqlTablePackInfo { Sql = tablePack.Sql };
                foreach (var table in tablePack.Tables)
                {
                    // The stored TableContent becomes the table comment, and IsPrimaryKey becomes
                    // PrimaryKey on the field below.
                    var tb = new TableInfo { Comment = table.TableContent, Name = table.TableName };
                    foreach (var field in table.Fields)
                    {
                        var fd = new SqlFieldInfo
                        {
                            CanNull = field.CanNull,
                            Comment = field.Comment,
                            DataType = field.DataType,
                            FieldName = field.FieldName,
                            IsAuto = field.IsAuto,
                            PrimaryKey = field.IsPrimaryKey,
                            Length = field.Length
                        };
                        tb.Fields.Add(fd);
                    }
                    pack.Tables.Add(tb);
                }
                pArgs.TablePacks.Add(pack);
            }
            return pArgs;
        }

        /// <summary>
        /// 保存数据源参数
        /// </summary>
        /// <param name="args">数据源参数</param>
        public void SaveProvider(ProviderArgs args)
        {
            // The argument must be a SqlProviderArgs; any other type makes the cast yield null,
            // and the property reads below then throw NullReferenceException.
            var providerArgs = args as SqlProviderArgs;
            var entity = new MultSqlProviderEntity
            {
                Code = providerArgs.Code,
                DbKey = providerArgs.DbKey,
            };
            // The counter is shared by every pack and never reset, so tables are numbered across
            // the whole provider; two packs with 2 and 3 tables get sequences 0, 1 and then 2, 3,
            // 4.
            var n = 0;//字段排序
            // The object initializer assigns PackId before it builds Tables, and the inner ToList
            // runs at once, so each table reads its own pack's id; if that ToList were deferred,
            // every table would pick up the last pack's id instead.
            string packId = null;
            var packs = providerArgs.TablePacks.Select(pack => new MultSqlProviderPackEntity
            {
                Code = args.Code,
                PackId = packId = Guid.NewGuid().ToString(),
                Sql = pack.Sql,
                Tables = pack.Tables.Cast<TableInfo>().Select(table =>
                {
                    // One GUID per table serves as the table's KeyId and as the ParentCode of each
                    // of its fields, which is how fields are found again when they are deleted.
                    var key = Guid.NewGuid().ToString();
                    return new MultSqlProviderTableEntity
                    {
                        KeyId = key,
                        PackId = packId,
                        Sequence = n++,
                        TableContent = table.Comment,
                        TableName = table.Name,
                        Fields = table.Fields.Cast<SqlFieldInfo>().Select(field => new SqlProviderFieldEntity
                        {
                            ParentCode = key,
                            FieldName = field.FieldName,
                            Comment = field.Comment,
                            CanNull = field.CanNull,
                            IsAuto = field.IsAuto,
                            IsPrimaryKey = field.PrimaryKey,
                            DataType = field.DataType,
                            Length = field.Length,
                            SubKey = Guid.NewGuid().ToString()
                        }).ToList()
                    };
                }).ToList()
            }).ToList();
            // Rows are inserted parent first, in the order provider, packs, tables, fields, all
            // inside one transaction.
            using (var pro = MigrationCommon.GetDbProvider())
            {
                try
                {
                    pro.Begin();
                    pro.GetDal<MultSqlProviderEntity>().Add(entity, false);
                    pro.GetDal<MultSqlProviderPackEntity>().Add(packs, false);
                    foreach (var pack in packs)
                    {
                        pro.GetDal<MultSqlProviderTableEntity>().Add(pack.Tables, false);
                        foreach (var table in pack.Tables)
                        {
                            pro.GetDal<SqlProviderFieldEntity>().Add(table.Fields, false);
                        }
                    }
                    // Each policy is stored as a row whose ClassType is the type's full name, then
                    // a comma, then the assembly's full name; the policy then saves its own
                    // settings under the provider code.
                    foreach (var policy in providerArgs.Policys)
                    {
                        var policyEntity = new PolicyEntity
                        {
                            ClassType = policy.GetType().FullName + "," + policy.GetType().Assembly.FullName,
                            KeyId = Guid.NewGuid().ToString(),
                            Code = providerArgs.Code,
                            Module = MigrationModule.Provider
                        };
                        pro.GetDal<PolicyEntity>().Add(policyEntity, false);
                        policy.SaveSetting(args.Code);
                    }
                    // Commit is reached only after every row and policy setting has been written;
                    // any exception before it goes to the rollback below.
                    pro.Commit();
                }
                catch
                {
                    pro.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 删除数据源
        /// </summary>
        public void DeleteProvider()
        {
            if (string.IsNullOrWhiteSpace(_code))
            {
                throw new ArgumentNullException();
            }
            using (var pro = MigrationCommon.GetDbProvider())
            {
                try
                {
                    pro.Begin();
                    // Child rows are deleted before their parents: fields by their table's KeyId,
                    // then tables by PackId, then policies, packs and finally the provider row.
                    var pack = pro.GetQuery<MultSqlProviderPackEntity>().Where(a => a.Code == _code);
                    foreach (var pack1 in pack)
                    {
                        foreach (var table1 in pack1.Tables)
                        {
                            pro.GetDal<SqlProviderFieldEntity>().Delete(where => where.ParentCode == table1.KeyId);
                        }
                        pro.GetDal<MultSqlProviderTableEntity>().Delete(where => where.PackId == pack1.PackId);
                    }
                    //删除动态属性
                    foreach (var policy in PolicyList)
                        policy.DelSetting(_code);
                    pro.GetDal<PolicyEntity>().Delete(where => where.Code == _code && (int)where.Module == (int)MigrationModule.Provider);
                    pro.GetDal<MultSqlProviderPackEntity>().Delete(where => where.Code == _code);
                    pro.GetDal<MultSqlProviderEntity>().Delete(where => where.Code == _code);
                    pro.Commit();
                }
                catch
                {
                    pro.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 获取数据源表结构集合
        /// </summary>
        /// <returns>数据源表结构集合</returns>
        public IList<TableInfo> GetTables()
        {
            if (string.IsNullOrWhiteSpace(_code))
            {
                throw new ArgumentNullException();
            }
            var tables = new List<TableInfo>();
            using (var pro = MigrationCommon.GetDbProvider())
            {
                var packQuery = pro.GetQuery<MultSqlProviderPackEntity>();
                var tableQuery = pro.GetQuery<MultSqlProviderTableEntity>();
                // Joins packs to tables on PackId and keeps those whose pack has this code, so the
                // tables of all packs come back as one flat list; the query has no ordering, so
                // Sequence is not applied.
                var source = from a in packQuery join b in tableQuery on a.PackId equals b.PackId where a.Code == _code select b;
                foreach (var table in source)
                {
                    // Fields are returned as plain FieldInfo and IsAuto is not copied, unlike
                    // GetProviderArgs, which builds SqlFieldInfo with IsAuto.
                    var tb = new TableInfo
                    {
                        Name = table.TableName,
                        Comment = table.TableContent,
                        Fields = table.Fields.Select(a => new FieldInfo
                        {
                            CanNull = a.CanNull,
                            Comment = a.Comment,
                            DataType = a.DataType,
                            FieldName = a.FieldName,
                            PrimaryKey = a.IsPrimaryKey,
                            Length = a.Length
                        }).ToList()
                    };
                    tables.Add(tb);
                }
            }
            return tables;
        }

        /// <summary>
        /// 获取数据源的上下文消息
        /// </summary>
        /// <returns>数据源的上下文消息</returns>
        public Context ProviderContext { get { return _providerContext; } }


        /// <summary>
        /// 更新数据源策略
        /// </summary>
        /// <param name="policies">策略集合</param>
        public void UpdateProviderPolicy(IList<IPolicy> policies)
        {
            if (string.IsNullOrWhiteSpace(_code))
            {
                throw new ArgumentNullException();
            }
            using (var pro = MigrationCommon.GetDbProvider())
            {
                try
                {
                    pro.Begin();
                    //删除原先的所有动态参数
                    foreach (var policy in PolicyList)
                    {
                        policy.DelSetting(_code);
                    }
                    pro.GetDal<PolicyEntity>()
                             .Delete(where => where.Code == _code && (int)where.Module == (int)MigrationModule.Provider);
                    //重新保存动态参数
                    foreach (var policy in policies)
                    {
                        var policyEntity = new PolicyEntity
                        {
                            ClassType = policy.GetType().FullName + "," + policy.GetType().Assembly.FullName,
                            KeyId = Guid.NewGuid().ToString(),
                            Code = _code,
                            Module = MigrationModule.Provider
                        };
                        pro.GetDal<PolicyEntity>().Add(policyEntity);
                        policy.SaveSetting(_code);
                    }
                    pro.Commit();
                }
                catch
                {
                    pro.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新数据源的表格属性
        /// </summary>
        /// <param name="args">数据源参数</param>
        public void UpdateProviderTableField(ProviderArgs args)
        {
            if (string.IsNullOrWhiteSpace(_code))
            {
                throw new ArgumentNullException();
            }
            // As in SaveProvider, the argument must be a SqlProviderArgs or the property reads
            // below throw.
            var providerArgs = args as SqlProviderArgs;
            var entity = new MultSqlProviderEntity
            {
                Code = providerArgs.Code,
                DbKey = providerArgs.DbKey
            };
            // The same provider-wide numbering as in SaveProvider applies, and PackId is captured
            // in the same way, relying on the immediate ToList.
            var n = 0;//字段排序
            string packId = null;
            var packs = providerArgs.TablePacks.Select(pack => new MultSqlProviderPackEntity
            {
                Code = args.Code,
                PackId = packId = Guid.NewGuid().ToString(),
                Sql = pack.Sql,
                Tables = pack.Tables.Cast<TableInfo>().Select(table =>
                {
                    var key = Guid.NewGuid().ToString();
                    return new MultSqlProviderTableEntity
                    {
                        KeyId = key,
                        PackId = packId,
                        Sequence = n++,
                        TableContent = table.Comment,
                        TableName = table.Name,
                        Fields = table.Fields.Cast<SqlFieldInfo>().Select(field => new SqlProviderFieldEntity
                        {
                            ParentCode = key,
                            FieldName = field.FieldName,
                            Comment = field.Comment,
                            CanNull = field.CanNull,
                            IsAuto = field.IsAuto,
                            IsPrimaryKey = field.PrimaryKey,
                            DataType = field.DataType,
                            Length = field.Length,
                            SubKey = Guid.NewGuid().ToString()
                        }).ToList()
                    };
                }).ToList()
            }).ToList();
            using (var pro = MigrationCommon.GetDbProvider())
            {
                try
                {
                    pro.Begin();
                    // The old packs, tables and fields for this code are deleted child first, and
                    // the new tree is inserted in their place, so every pack, table and field gets
                    // fresh GUID keys on each update; the provider and policy rows are left as
                    // they are.
                    var pack = from a in pro.GetQuery<MultSqlProviderPackEntity>()
                                   where a.Code == _code
                                   select a;
                    foreach (var pack1 in pack)
                    {
                        foreach (var table1 in pack1.Tables)
                        {
                            pro.GetDal<SqlProviderFieldEntity>().Delete(where => where.ParentCode == table1.KeyId);
                        }
                        pro.GetDal<MultSqlProviderTableEntity>().Delete(where => where.PackId == pack1.PackId);
                    }
                    pro.GetDal<MultSqlProviderPackEntity>().Delete(where => where.Code == _code);
                    // New rows go in parent first, packs before tables before fields, mirroring
                    // the deletion order above.
                    pro.GetDal<MultSqlProviderPackEntity>().Add(packs);
                    foreach (var pck in packs)
                    {
                        pro.GetDal<MultSqlProviderTableEntity>().Add(pck.Tables);
                        foreach (var t in pck.Tables)
                        {
                            pro.GetDal<SqlProviderFieldEntity>().Add(t.Fields);
                        }
                    }
                    pro.Commit();
                }
                catch
                {
                    pro.Rollback();
                    throw;
                }
            }
        }
    }
}
