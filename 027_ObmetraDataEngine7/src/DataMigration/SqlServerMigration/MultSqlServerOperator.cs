using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.SqlServerMigration
{
    /// <summary>
    /// SqlServer多表目标源：主表及其从表（按主从表关系）交给导数策略写入
    /// </summary>
    public class MultSqlServerOperator : PolicyExecution, IDataOperator
    {
        private string _code = "";
        private SqlOperatorContext _operatorContext;

        /// <summary>
        /// 初始化，读入目标源的策略
        /// </summary>
        public IDataOperator Initialize(string code)
        {
            _code = code;
            _operatorContext = new SqlOperatorContext(this) { OperatorCode = _code };
            Init(code, _operatorContext, MigrationModule.Operator);
            return this;
        }

        /// <summary>
        /// 目标源上下文
        /// </summary>
        public OperatorContext OperatorContext
        {
            get { return _operatorContext; }
        }

        /// <summary>
        /// 导数：按连接键取连接串，数据放入上下文后执行导数策略
        /// </summary>
        public void Excute(object data)
        {
            CheckInit();
            MultSqlOperatorEntity entity = MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _code);
            _operatorContext.ConStr = MigrationCommon.GetConnString(entity.DbKey);
            _operatorContext.dbKey = entity.DbKey;
            _operatorContext.Data = data;
            ExcutePolicys(PolicyType.Operating);
        }

        /// <summary>
        /// 目标源参数
        /// </summary>
        public OperatorArgs GetOperatorArgs()
        {
            CheckInit();
            MultSqlOperatorEntity entity = MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _code, false);
            TableOperatorArgs args = new TableOperatorArgs
            {
                Code = entity.Code,
                Comment = MigrationCommon.GetDal<OperatorEntity>().Get(where => where.Code == entity.Code).Comment,
                Type = MigrationType.MultipleSqlServer,
                DbKey = entity.DbKey,
                Policys = PolicyList,
                Ralation = new Ralation { PrimaryTable = entity.PrimaryTable, PrimaryField = entity.PrimaryField, Details = entity.Ralations }
            };
            foreach (SqlTableMappingEntity tableEntity in entity.Tables)
            {
                TableMappingInfo table = new TableMappingInfo
                {
                    Name = tableEntity.MappingTable,
                    Comment = tableEntity.TableContent,
                    MappingTable = tableEntity.TableName,
                    MappingKey = tableEntity.MappingKey
                };
                foreach (SqlFieldMappingEntity field in tableEntity.Fields)
                    table.Fields.Add(ToInfo(field));
                args.Tables.Add(table);
            }
            return args;
        }

        /// <summary>
        /// 保存目标源：表对应、字段对应、主从表关系与策略在一个事务中写入
        /// </summary>
        public void SaveOperator(OperatorArgs args)
        {
            TableOperatorArgs tableArgs = args as TableOperatorArgs;
            MultSqlOperatorEntity entity = new MultSqlOperatorEntity
            {
                Code = tableArgs.Code,
                DbKey = tableArgs.DbKey,
                PrimaryTable = tableArgs.Ralation.PrimaryTable,
                PrimaryField = tableArgs.Ralation.PrimaryField
            };
            List<SqlTableMappingEntity> tables = tableArgs.Tables.Select(table =>
            {
                string key = Guid.NewGuid().ToString();
                return new SqlTableMappingEntity
                {
                    KeyId = key,
                    OperatorCode = tableArgs.Code,
                    MappingTable = table.Name,
                    TableName = table.MappingTable,
                    MappingKey = table.MappingKey,
                    TableContent = table.Comment,
                    Fields = table.Fields.Select(field => ToEntity(field, key)).ToList()
                };
            }).ToList();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    db.GetDal<MultSqlOperatorEntity>().Add(entity, false);
                    db.GetDal<SqlTableMappingEntity>().Add(tables, false);
                    foreach (SqlTableMappingEntity table in tables)
                        db.GetDal<SqlFieldMappingEntity>().Add(table.Fields, false);
                    db.GetDal<RalationDetailEntity>().Add(ToDetails(tableArgs.Ralation, tableArgs.Code), false);
                    SavePolicys(db, tableArgs.Code, tableArgs.Policys, MigrationModule.Operator);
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
        /// 删除目标源及其表对应、字段对应、主从表关系与策略
        /// </summary>
        public void DeleteOperator()
        {
            CheckInit();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    foreach (SqlTableMappingEntity table in db.GetQuery<SqlTableMappingEntity>().Where(a => a.OperatorCode == _code))
                        db.GetDal<SqlFieldMappingEntity>().Delete(where => where.ParentCode == table.KeyId);
                    db.GetDal<SqlTableMappingEntity>().Delete(where => where.OperatorCode == _code);
                    db.GetDal<RalationDetailEntity>().Delete(where => where.OperatorCode == _code);
                    DeletePolicys(db, _code, MigrationModule.Operator);
                    db.GetDal<MultSqlOperatorEntity>().Delete(where => where.Code == _code);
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
        /// 以新策略替换原有策略
        /// </summary>
        public void UpdateOperatorPolicy(IList<IPolicy> policies)
        {
            CheckInit();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    DeletePolicys(db, _code, MigrationModule.Operator);
                    SavePolicys(db, _code, policies, MigrationModule.Operator);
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
        /// 以新的主从表关系替换原有关系
        /// </summary>
        public void UpdateOperatorRation(Ralation ralation)
        {
            CheckInit();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    MultSqlOperatorEntity entity = db.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _code, false);
                    entity.PrimaryTable = ralation.PrimaryTable;
                    entity.PrimaryField = ralation.PrimaryField;
                    db.GetDal<MultSqlOperatorEntity>().Update(entity);
                    db.GetDal<RalationDetailEntity>().Delete(where => where.OperatorCode == _code);
                    db.GetDal<RalationDetailEntity>().Add(ToDetails(ralation, _code), false);
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }
            }
        }

        static List<RalationDetailEntity> ToDetails(Ralation ralation, string code)
        {
            return ralation.Details.Select(detail => new RalationDetailEntity
            {
                KeyId = Guid.NewGuid().ToString(),
                OperatorCode = code,
                TableName = detail.TableName,
                ForeignKey = detail.ForeignKey
            }).ToList();
        }

        static FieldMappingInfo ToInfo(SqlFieldMappingEntity field)
        {
            return new FieldMappingInfo
            {
                FieldName = field.FieldName,
                MappingField = field.MappingField,
                Comment = field.Comment,
                DataType = field.DataType,
                Length = field.Length,
                CanNull = field.CanNull,
                IsAuto = field.IsAuto,
                HasDefault = field.HasDefault,
                DefaultValue = field.DefaultValue
            };
        }

        static SqlFieldMappingEntity ToEntity(FieldMappingInfo field, string parentCode)
        {
            return new SqlFieldMappingEntity
            {
                KeyId = Guid.NewGuid().ToString(),
                ParentCode = parentCode,
                FieldName = field.FieldName,
                MappingField = field.MappingField,
                Comment = field.Comment,
                DataType = field.DataType,
                Length = field.Length,
                CanNull = field.CanNull,
                IsAuto = field.IsAuto,
                HasDefault = field.HasDefault,
                DefaultValue = field.DefaultValue
            };
        }
    }
}
