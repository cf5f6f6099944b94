/*
 * Stores, reads, replaces and removes the definition of a provider that takes data from Oracle
 * through several SQL packs, where each pack owns tables and each table owns fields, and it runs
 * the configured policies to produce data. Initialize must run first, because it sets the code and
 * the context that every other member reads; until then each method that checks the code throws
 * ArgumentNullException. Each writing method uses one IDbProvider transaction, which is rolled
 * back and rethrown on any exception. Policies are kept as PolicyEntity rows that hold their type
 * name, and their own settings are written or removed through SaveSetting and DelSetting under the
 * same code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.FrameWork7.Helper;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.Context;
namespace Obmetra.DataEngine7.DataMigration.OracleMigration
{
    /// <summary>
    /// PolicyList, Init and ExcutePolicys come from the PolicyExecution base; the IDataProvider
    /// members below use them for the policy steps.
    /// </summary>
    public class MultOracleProvider : PolicyExecution, IDataProvider
    {
        #region 成员

        /// <summary>
        /// The provider code set by Initialize; its empty default makes the guard in each data
        /// method throw until Initialize has been called.
        /// </summary>
        private string _code = "";

        /// <summary>
        /// The context shared with the policy run: it is created in Initialize with a reference
        /// back to this provider, GetData fills in its connection string and DbKey, and its Data is
        /// read back as GetData's result.
        /// </summary>
        private OracleProviderContext _providerContext;

        #endregion 成员

        #region IDataProvider 成员

        /// <summary>
        /// Returns this so that calls can be chained, for example Initialize(code).GetData().
        /// </summary>
        public IDataProvider Initialize(string code)
        {
            this._code = code;
            // The context carries the same code, and GetData looks the entity up through the
            // context's ProviderCode rather than through _code.
            this._providerContext = new OracleProviderContext(this) { ProviderCode = this._code };
            Init(code, this._providerContext, MigrationModule.Provider);
            return this;
        }

        public object GetData()
        {
            if (string.IsNullOrWhiteSpace(this._code))
            {
                throw new ArgumentNullException();
            }

            IDal<MultOracleProviderEntity> dal = MigrationCommon.GetDal<MultOracleProviderEntity>();
            MultOracleProviderEntity entity = dal.Get(where => where.Code == this._providerContext.ProviderCode);

            // The connection string and DbKey are put on the context before any policy runs;
            // BeforeProvider policies run before Providing ones, and the result is whatever the
            // context's Data holds afterwards.
            string connString = MigrationCommon.GetConnString(entity.DbKey);
            this._providerContext.ConStr = connString;
            this._providerContext.dbKey = entity.DbKey;
            this.ExcutePolicys(PolicyType.BeforeProvider);
            this.ExcutePolicys(PolicyType.Providing);
            return this._providerContext.Data;
        }

        /// <summary>
        /// Rebuilds an OracleProviderArgs from the stored rows, in the same shape that SaveProvider
        /// and UpdateProviderTableField accept.
        /// </summary>
        public ProviderArgs GetProviderArgs()
        {
            if (string.IsNullOrWhiteSpace(this._code))
            {
                throw new ArgumentNullException();
            }

            IDal<MultOracleProviderEntity> dal = MigrationCommon.GetDal<MultOracleProviderEntity>();
            MultOracleProviderEntity entity = dal.Get(where => where.Code == this._code);

            OracleProviderArgs args = new OracleProviderArgs();
            args.Code = entity.Code;
            // The comment comes from the general ProviderEntity row with the same code, not from
            // the Oracle-specific entity.
            args.Comment = MigrationCommon.GetDal<ProviderEntity>().Get(select => select.Code == entity.Code).Comment;
            args.Type = MigrationType.MultipleOracle;
            args.DbKey = entity.DbKey;
            // Policies are taken from the base class's PolicyList and are not read from
            // PolicyEntity rows here.
            args.Policys = this.PolicyList;

            // Walks packs, then their tables, then their fields, in the order the entity's
            // collections return them.
            foreach (MultOracleProviderPackEntity packEntity in entity.Packs)
            {
                OracleTablePackInfo pack = new OracleTablePackInfo();
                pack.Sql = packEntity.Sql;
                foreach (MultOracleProviderTableEntity tableEntity in packEntity.Tables)
                {
                    TableInfo table = new TableInfo();
                    table.Comment = tableEntity.TableContent;
                    table.Name = tableEntity.TableName;
                    foreach (OracleProviderFieldEntity fieldEntity in tableEntity.Fields)
                    {
                        OracleFieldInfo field = new OracleFieldInfo();
                        field.CanNull = fieldEntity.CanNull;
                        field.Comment = fieldEntity.Comment;
                        field.DataType = fieldEntity.DataType;
                        field.FieldName = fieldEntity.FieldName;
                        field.PrimaryKey = fieldEntity.IsPrimaryKey;
                        field.Length = fieldEntity.Length;
                        table.Fields.Add(field);
                    }
                    pack.Tables.Add(table);
                }
                args.TablePacks.Add(pack);
            }

            return args;
        }

        /// <summary>
        /// Persists a new provider from args, which is expected to be an OracleProviderArgs because
        /// of the as-cast.
        /// </summary>
        public void SaveProvider(ProviderArgs args)
        {
            OracleProviderArgs oracleArgs = args as OracleProviderArgs;
            MultOracleProviderEntity entity = new MultOracleProviderEntity();
            entity.Code = oracleArgs.Code;
            entity.DbKey = oracleArgs.DbKey;

            // Sequence numbers run across every table of every pack without resetting: two tables
            // in the first pack get 0 and 1, and a single table in the second pack gets 2.
            int n = 0;
            // packId and key are assigned inside each initializer and read by the nested Select.
            // This works only because each nested Select is materialised with ToList while its
            // parent is still being built, so a table sees its own pack's GUID and a field sees
            // its own table's KeyId. If those queries were deferred, every child would get the
            // last value assigned.
            string packId = null;
            string key = null;
            IList<MultOracleProviderPackEntity> packEntites = oracleArgs.TablePacks.Select(pack => new MultOracleProviderPackEntity
            {
                Code = args.Code,
                PackId = packId = Guid.NewGuid().ToString(),
                Sql = pack.Sql,
                Tables = pack.Tables.Cast<TableInfo>().Select(table => new MultOracleProviderTableEntity
                {
                    KeyId = key = Guid.NewGuid().ToString(),
                    PackId = packId,
                    Sequence = n++,
                    TableContent = table.Comment,
                    TableName = table.Name,
                    Fields = table.Fields.Cast<OracleFieldInfo>().Select(field => new OracleProviderFieldEntity
                        {
                            ParentCode = key,
                            FieldName = field.FieldName,
                            Comment = field.Comment,
                            CanNull = field.CanNull,
                            IsPrimaryKey = field.PrimaryKey,
                            DataType = field.DataType,
                            Length = field.Length,
                            SubKey = Guid.NewGuid().ToString()
                        }).ToList()
                }).ToList()
            }).ToList();

            // The whole tree is built in memory before the transaction opens, so a failure while
            // mapping args writes nothing.
            IDbProvider provider = MigrationCommon.GetDbProvider();
            using (provider)
            {
                try
                {
                    provider.Begin();

                    // Rows are added parent first: the provider, then the packs, then each pack's
                    // tables, then each table's fields.
                    provider.GetDal<MultOracleProviderEntity>().Add(entity, false);
                    provider.GetDal<MultOracleProviderPackEntity>().Add(packEntites, false);
                    foreach (MultOracleProviderPackEntity packEntity in packEntites)
                    {
                        provider.GetDal<MultOracleProviderTableEntity>().Add(packEntity.Tables, false);
                        foreach (MultOracleProviderTableEntity table in packEntity.Tables)
                        {
                            provider.GetDal<OracleProviderFieldEntity>().Add(table.Fields, false);
                        }
                    }

                    foreach (IPolicy policy in oracleArgs.Policys)
                    {
                        // Each policy is stored with its type's full name, a comma and its
                        // assembly's full name, plus a fresh GUID key, under this code and the
                        // Provider module; the policy then saves its own settings under the same
                        // code.
                        PolicyEntity p = new PolicyEntity()
                        {
                            ClassType = policy.GetType().FullName + "," + policy.GetType().Assembly.FullName,
                            KeyId = Guid.NewGuid().ToString(),
                            Code = oracleArgs.Code,
                            Module = MigrationModule.Provider
                        };
                        provider.GetDal<PolicyEntity>().Add(p, false);
                        policy.SaveSetting(args.Code);
                    }

                    provider.Commit();
                }
                catch
                {
                    // Any failure rolls back every row added above, and the bare throw passes the
                    // original exception on.
                    provider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes everything stored under this instance's code in one transaction.
        /// </summary>
        public void DeleteProvider()
        {
            if (string.IsNullOrWhiteSpace(this._code))
            {
                throw new ArgumentNullException();
            }

            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    provider.Begin();

                    // Deletion goes from the leaves upward: for each pack, the fields of each
                    // table are matched by ParentCode to the table's KeyId, then the pack's tables
                    // are matched by PackId; policy rows, packs and the provider row follow.
                    IQuery<MultOracleProviderPackEntity> packQuery = provider.GetQuery<MultOracleProviderPackEntity>();
                    IEnumerable<MultOracleProviderPackEntity> packEntities = packQuery.Where(a => a.Code == this._code);
                    foreach (MultOracleProviderPackEntity pack1 in packEntities)
                    {
                        foreach (MultOracleProviderTableEntity table1 in pack1.Tables)
                        {
                            provider.GetDal<OracleProviderFieldEntity>().Delete(where => where.ParentCode == table1.KeyId);
                        }
                        provider.GetDal<MultOracleProviderTableEntity>().Delete(where => where.PackId == pack1.PackId);
                    }

                    // Settings are cleared for the policies this instance holds in PolicyList, not
                    // for the ones listed in PolicyEntity rows.
                    foreach (IPolicy policy in this.PolicyList)
                    {
                        policy.DelSetting(this._code);
                    }

                    // Only policy rows of the Provider module are removed, so rows with the same
                    // code in other modules stay.
                    provider.GetDal<PolicyEntity>().Delete(where => where.Code == this._code && where.Module == MigrationModule.Provider);
                    provider.GetDal<MultOracleProviderPackEntity>().Delete(where => where.Code == this._code);
                    provider.GetDal<MultOracleProviderEntity>().Delete(where => where.Code == this._code);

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
        /// Returns the tables of all packs of this code as one flat list, which loses the pack each
        /// table came from; no ordering by Sequence is applied.
        /// </summary>
        public IList<TableInfo> GetTables()
        {
            if (string.IsNullOrWhiteSpace(this._code))
            {
                throw new ArgumentNullException();
            }

            List<TableInfo> tableList = new List<TableInfo>();

            IQuery<MultOracleProviderPackEntity> packQuery;
            IQuery<MultOracleProviderTableEntity> tableQuery;

            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                packQuery = provider.GetQuery<MultOracleProviderPackEntity>();
                tableQuery = provider.GetQuery<MultOracleProviderTableEntity>();

                // Joining packs to tables on PackId and filtering on the pack's Code keeps only
                // the tables that belong to this provider's packs.
                IEnumerable<MultOracleProviderTableEntity> tables = packQuery.Join(tableQuery,
                    a => a.PackId, b => b.PackId, (a, b) => new { a, b }).Where(h => h.a.Code == this._code).Select(h => h.b);

                // The query is enumerated, and each table's Fields are read, while the provider is
                // still open inside the using block.
                foreach (MultOracleProviderTableEntity table1 in tables)
                {
                    tableList.Add(new TableInfo
                    {
                        Name = table1.TableName,
                        Comment = table1.TableContent,
                        Fields = table1.Fields.Select(a => new FieldInfo()
                        {
                            CanNull = a.CanNull,
                            Comment = a.Comment,
                            DataType = a.DataType,
                            FieldName = a.FieldName,
                            PrimaryKey = a.IsPrimaryKey,
                            Length = a.Length
                        }).ToList()
                    });
                }
            }

            return tableList;
        }

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        public Context ProviderContext
        {
            get { return this._providerContext; }
        }

        /// <summary>
        /// Replaces the stored policies of this code with the given list: old settings and rows are
        /// removed and the new ones are written, all in one transaction.
        /// </summary>
        public void UpdateProviderPolicy(IList<IPolicy> policies)
        {
            if (string.IsNullOrWhiteSpace(this._code))
            {
                throw new ArgumentNullException();
            }
            using (IDbProvider provider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    provider.Begin();

                    // Settings are removed for the policies currently in PolicyList before the new
                    // list saves its own, so a policy that is in both lists is cleared and then
                    // saved again.
                    foreach (IPolicy policy in this.PolicyList)
                    {
                        policy.DelSetting(this._code);
                    }

                    provider.GetDal<PolicyEntity>().Delete(where => where.Code == this._code && where.Module == MigrationModule.Provider);

                    // Each new policy is written in the same form as in SaveProvider.
                    foreach (IPolicy policy in policies)
                    {
                        PolicyEntity p = new PolicyEntity()
                        {
                            ClassType = policy.GetType().FullName + "," + policy.GetType().Assembly.FullName,
                            KeyId = Guid.NewGuid().ToString(),
                            Code = this._code,
                            Module = MigrationModule.Provider
                        };
                        provider.GetDal<PolicyEntity>().Add(p, false);
                        policy.SaveSetting(this._code);
                    }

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
        /// Replaces the pack, table and field tree of this code with the one in args; the provider
        /// row and the policies are left as they are.
        /// </summary>
        public void UpdateProviderTableField(ProviderArgs args)
        {
            if (string.IsNullOrWhiteSpace(this._code))
            {
                throw new ArgumentNullException();
            }

            OracleProviderArgs oracleArgs = args as OracleProviderArgs;
            MultOracleProviderEntity entity = new MultOracleProviderEntity();
            entity.Code = oracleArgs.Code;
            entity.DbKey = oracleArgs.DbKey;

            // Builds the new tree the same way as SaveProvider. It relies in the same way on the
            // inner ToList calls for packId and key, and it uses the same counter for Sequence
            // across all packs.
            int n = 0;
            string packId = null;
            string key = null;
            IList<MultOracleProviderPackEntity> packEntites = oracleArgs.TablePacks.Select(pack => new MultOracleProviderPackEntity
            {
                Code = args.Code,
                PackId = packId = Guid.NewGuid().ToString(),
                Sql = pack.Sql,
                Tables = pack.Tables.Cast<TableInfo>().Select(table => new MultOracleProviderTableEntity
                {
                    KeyId = key = Guid.NewGuid().ToString(),
                    PackId = packId,
                    Sequence = n++,
                    TableContent = table.Comment,
                    TableName = table.Name,
                    Fields = table.Fields.Cast<OracleFieldInfo>().Select(field => new OracleProviderFieldEntity
                    {
                        ParentCode = key,
                        FieldName = field.FieldName,
                        Comment = field.Comment,
                        CanNull = field.CanNull,
                        IsPrimaryKey = field.PrimaryKey,
                        DataType = field.DataType,
                        Length = field.Length,
                        SubKey = Guid.NewGuid().ToString()
                    }).ToList()
                }).ToList()
            }).ToList();

            IDbProvider provider = MigrationCommon.GetDbProvider();

            using (provider)
            {
                try
                {
                    provider.Begin();

                    // The old tree is deleted leaves first, as in DeleteProvider, before the new
                    // one is inserted, so within the one transaction either both steps take effect
                    // or neither does.
                    IQuery<MultOracleProviderPackEntity> packQuery = provider.GetQuery<MultOracleProviderPackEntity>();
                    IEnumerable<MultOracleProviderPackEntity> packEntities = packQuery.Where(a => a.Code == this._code);
                    foreach (MultOracleProviderPackEntity pack1 in packEntities)
                    {
                        foreach (MultOracleProviderTableEntity table1 in pack1.Tables)
                        {
                            provider.GetDal<OracleProviderFieldEntity>().Delete(where => where.ParentCode == table1.KeyId);
                        }
                        provider.GetDal<MultOracleProviderTableEntity>().Delete(where => where.PackId == pack1.PackId);
                    }

                    provider.GetDal<MultOracleProviderPackEntity>().Delete(where => where.Code == this._code);

                    // Inserts the new tree parent first, in the same order as SaveProvider.
                    provider.GetDal<MultOracleProviderPackEntity>().Add(packEntites, false);
                    foreach (MultOracleProviderPackEntity packEntity in packEntites)
                    {
                        provider.GetDal<MultOracleProviderTableEntity>().Add(packEntity.Tables, false);
                        foreach (MultOracleProviderTableEntity table in packEntity.Tables)
                        {
                            provider.GetDal<OracleProviderFieldEntity>().Add(table.Fields, false);
                        }
                    }

                    provider.Commit();
                }
                catch
                {
                    // On failure the deletions are rolled back along with the inserts, so the old
                    // tree stays, and the exception is rethrown.
                    provider.Rollback();
                    throw;
                }
            }
        }

        #endregion IDataProvider 成员
    }
}
