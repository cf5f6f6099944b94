using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.SqlServerMigration
{
    /// <summary>
    /// SqlServer单表目标源：把数据交给导数策略写入一个目标表
    /// </summary>
    public class SqlServerOperator : PolicyExecution, IDataOperator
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
            SqlOperatorEntity entity = MigrationCommon.GetDal<SqlOperatorEntity>().Get(where => where.Code == _code);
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
            SqlOperatorEntity entity = MigrationCommon.GetDal<SqlOperatorEntity>().Get(where => where.Code == _code, false);
            TableOperatorArgs args = new TableOperatorArgs
            {
                Code = entity.Code,
                Comment = MigrationCommon.GetDal<OperatorEntity>().Get(where => where.Code == entity.Code).Comment,
                Type = MigrationType.SqlServer,
                DbKey = entity.DbKey,
                Policys = PolicyList
            };
            TableMappingInfo table = new TableMappingInfo
            {
                Name = entity.MappingTable,
                Comment = entity.TableContent,
                MappingTable = entity.TableName,
                MappingKey = entity.MappingKey
            };
            foreach (SqlFieldMappingEntity field in entity.Fields)
                table.Fields.Add(ToInfo(field));
            args.Tables.Add(table);
            return args;
        }

        /// <summary>
        /// 保存目标源：只存第一个表对应
        /// </summary>
        public void SaveOperator(OperatorArgs args)
        {
            TableOperatorArgs tableArgs = args as TableOperatorArgs;
            TableMappingInfo table = tableArgs.Tables[0];
            SqlOperatorEntity entity = new SqlOperatorEntity
            {
                Code = tableArgs.Code,
                DbKey = tableArgs.DbKey,
                MappingTable = table.Name,
                TableName = table.MappingTable,
                MappingKey = table.MappingKey,
                TableContent = table.Comment
            };
            List<SqlFieldMappingEntity> fields = table.Fields.Select(field => ToEntity(field, tableArgs.Code)).ToList();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    db.GetDal<SqlOperatorEntity>().Add(entity, false);
                    db.GetDal<SqlFieldMappingEntity>().Add(fields, false);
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
        /// 删除目标源及其字段对应、策略
        /// </summary>
        public void DeleteOperator()
        {
            CheckInit();
            using (IDbProvider db = MigrationCommon.GetDbProvider())
            {
                try
                {
                    db.Begin();
                    db.GetDal<SqlFieldMappingEntity>().Delete(where => where.ParentCode == _code);
                    DeletePolicys(db, _code, MigrationModule.Operator);
                    db.GetDal<SqlOperatorEntity>().Delete(where => where.Code == _code);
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
        /// 单表目标源没有主从表关系
        /// </summary>
        public void UpdateOperatorRation(Ralation ralation)
        {
            throw new NotSupportedException("单表目标源没有主从表关系");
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
