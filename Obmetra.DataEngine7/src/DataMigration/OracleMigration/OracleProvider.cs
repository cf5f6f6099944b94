using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.Context;

namespace Obmetra.DataEngine7.DataMigration.OracleMigration
{
    /// <summary>
    /// Oracle单表数据源：一段取数语句与一个结果表
    /// </summary>
    public class OracleProvider : PolicyExecution, IDataProvider
    {
        private string _code = "";
        private OracleProviderContext _providerContext;

        /// <summary>
        /// 初始化，读入数据源的策略
        /// </summary>
        public IDataProvider Initialize(string code)
        {
            _code = code;
            _providerContext = new OracleProviderContext(this) { ProviderCode = _code };
            Init(code, _providerContext, MigrationModule.Provider);
            return this;
        }

        /// <summary>
        /// 取数：按连接键取连接串后执行取数前、取数策略，数据为取数策略放入上下文的数据；没有连接串时为 null
        /// </summary>
        public object GetData()
        {
            CheckInit();
            OracleProviderEntity entity = MigrationCommon.GetDal<OracleProviderEntity>().Get(where => where.Code == _providerContext.ProviderCode);
            string connStr = MigrationCommon.GetConnString(entity.DbKey);
            if (string.IsNullOrEmpty(connStr))
                return null;
            _providerContext.ConStr = connStr;
            _providerContext.dbKey = entity.DbKey;
            ExcutePolicys(PolicyType.BeforeProvider);
            ExcutePolicys(PolicyType.Providing);
            return _providerContext.Data;
        }

        /// <summary>
        /// 数据源参数
        /// </summary>
        public ProviderArgs GetProviderArgs()
        {
            CheckInit();
            OracleProviderEntity entity = MigrationCommon.GetDal<OracleProviderEntity>().Get(where => where.Code == _code, false);
            OracleProviderArgs args = new OracleProviderArgs
            {
                Code = entity.Code,
                Comment = MigrationCommon.GetDal<ProviderEntity>().Get(where => where.Code == entity.Code).Comment,
                DbKey = entity.DbKey,
                Type = MigrationType.Oracle,
                Policys = PolicyList
            };
            OracleTablePackInfo pack = new OracleTablePackInfo { Sql = entity.Sql };
            pack.Tables.Add(ToTable(entity));
            args.TablePacks.Add(pack);
            return args;
        }

        /// <summary>
        /// 保存数据源：只存第一个取数包及其第一个表
        /// </summary>
        public void SaveProvider(ProviderArgs args)
        {
            OracleProviderArgs oracleArgs = args as OracleProviderArgs;
            OracleProviderEntity entity = new OracleProviderEntity
            {
                Code = oracleArgs.Code,
                DbKey = oracleArgs.DbKey,
                Sql = oracleArgs.TablePacks[0].Sql,
                TableContent = oracleArgs.TablePacks[0].Tables[0].Comment,
                TableName = oracleArgs.TablePacks[0].Tables[0].Name
            };
            InTransaction(db =>
            {
                db.GetDal<OracleProviderEntity>().Add(entity, false);
                db.GetDal<OracleProviderFieldEntity>().Add(ToFields(oracleArgs), false);
                SavePolicys(db, oracleArgs.Code, oracleArgs.Policys, MigrationModule.Provider);
            });
        }

        /// <summary>
        /// 删除数据源及其字段、策略
        /// </summary>
        public void DeleteProvider()
        {
            CheckInit();
            InTransaction(db =>
            {
                db.GetDal<OracleProviderFieldEntity>().Delete(where => where.ParentCode == _code);
                DeletePolicys(db, _code, MigrationModule.Provider);
                db.GetDal<OracleProviderEntity>().Delete(where => where.Code == _code);
            });
        }

        /// <summary>
        /// 数据源的表
        /// </summary>
        public IList<TableInfo> GetTables()
        {
            CheckInit();
            OracleProviderEntity entity = MigrationCommon.GetDal<OracleProviderEntity>().Get(where => where.Code == _code);
            return new List<TableInfo> { ToTable(entity) };
        }

        /// <summary>
        /// 数据源上下文
        /// </summary>
        public Context ProviderContext
        {
            get { return _providerContext; }
        }

        /// <summary>
        /// 以新策略替换原有策略
        /// </summary>
        public void UpdateProviderPolicy(IList<IPolicy> policies)
        {
            CheckInit();
            InTransaction(db =>
            {
                DeletePolicys(db, _code, MigrationModule.Provider);
                SavePolicys(db, _code, policies, MigrationModule.Provider);
            });
        }

        /// <summary>
        /// 以新字段替换原有字段
        /// </summary>
        public void UpdateProviderTableField(ProviderArgs args)
        {
            CheckInit();
            List<OracleProviderFieldEntity> fields = ToFields(args as OracleProviderArgs);
            InTransaction(db =>
            {
                db.GetDal<OracleProviderFieldEntity>().Delete(where => where.ParentCode == _code);
                db.GetDal<OracleProviderFieldEntity>().Add(fields, false);
            });
        }

        static TableInfo ToTable(OracleProviderEntity entity)
        {
            TableInfo table = new TableInfo { Comment = entity.TableContent, Name = entity.TableName };
            foreach (OracleProviderFieldEntity field in entity.Fields)
            {
                table.Fields.Add(new OracleFieldInfo
                {
                    CanNull = field.CanNull,
                    Comment = field.Comment,
                    DataType = field.DataType,
                    FieldName = field.FieldName,
                    PrimaryKey = field.IsPrimaryKey,
                    Length = field.Length
                });
            }
            return table;
        }

        static List<OracleProviderFieldEntity> ToFields(OracleProviderArgs args)
        {
            return args.TablePacks[0].Tables[0].Fields.Cast<OracleFieldInfo>().Select(field => new OracleProviderFieldEntity
            {
                ParentCode = args.Code,
                FieldName = field.FieldName,
                Comment = field.Comment,
                IsPrimaryKey = field.PrimaryKey,
                CanNull = field.CanNull,
                DataType = field.DataType,
                Length = field.Length,
                SubKey = Guid.NewGuid().ToString()
            }).ToList();
        }
    }
}
