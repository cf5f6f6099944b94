using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 目标源的公共部分：初始化、导数、策略替换，字段对应与实体的互转；TField 为各库的字段对应实体
    /// </summary>
    public abstract class TableOperator<TField> : PolicyExecution where TField : FieldMappingEntityBase, new()
    {
        protected string _code = "";
        private OperatorContext _operatorContext;

        /// <summary>
        /// 初始化，读入目标源的策略
        /// </summary>
        protected void Init(string code, OperatorContext context)
        {
            _code = code;
            _operatorContext = context;
            _operatorContext.OperatorCode = code;
            Init(code, context, MigrationModule.Operator);
        }

        /// <summary>
        /// 目标源上下文
        /// </summary>
        public OperatorContext OperatorContext
        {
            get { return _operatorContext; }
        }

        /// <summary>
        /// 目标源的连接键
        /// </summary>
        protected abstract string GetDbKey();

        /// <summary>
        /// 导数：按连接键取连接串，数据放入上下文后执行导数策略
        /// </summary>
        public void Excute(object data)
        {
            CheckInit();
            string dbKey = GetDbKey();
            _operatorContext.ConStr = MigrationCommon.GetConnString(dbKey);
            _operatorContext.dbKey = dbKey;
            _operatorContext.Data = data;
            ExcutePolicys(PolicyType.Operating);
        }

        /// <summary>
        /// 以新策略替换原有策略
        /// </summary>
        public void UpdateOperatorPolicy(IList<IPolicy> policies)
        {
            CheckInit();
            InTransaction(db =>
            {
                DeletePolicys(db, _code, MigrationModule.Operator);
                SavePolicys(db, _code, policies, MigrationModule.Operator);
            });
        }

        /// <summary>
        /// 目标源参数（表对应由调用方加入）
        /// </summary>
        protected TableOperatorArgs NewArgs(string code, string dbKey, MigrationType type)
        {
            return new TableOperatorArgs
            {
                Code = code,
                Comment = MigrationCommon.GetDal<OperatorEntity>().Get(where => where.Code == code).Comment,
                Type = type,
                DbKey = dbKey,
                Policys = PolicyList
            };
        }

        /// <summary>
        /// 表对应：name 为源表，mappingTable 为目标表
        /// </summary>
        protected static TableMappingInfo ToInfo(string name, string comment, string mappingTable, string mappingKey, IEnumerable<TField> fields)
        {
            TableMappingInfo table = new TableMappingInfo { Name = name, Comment = comment, MappingTable = mappingTable, MappingKey = mappingKey };
            foreach (TField field in fields)
            {
                table.Fields.Add(new FieldMappingInfo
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
                });
            }
            return table;
        }

        /// <summary>
        /// 表对应的字段对应实体，ParentCode 为 parentCode
        /// </summary>
        protected static List<TField> ToEntities(TableMappingInfo table, string parentCode)
        {
            return table.Fields.Select(field => new TField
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
            }).ToList();
        }
    }

    /// <summary>
    /// 单表目标源：把数据交给导数策略写入一个目标表；TEntity 为各库的目标源实体
    /// </summary>
    public abstract class SingleTableOperator<TEntity, TField> : TableOperator<TField>
        where TEntity : OperatorEntityBase<TField>, new()
        where TField : FieldMappingEntityBase, new()
    {
        private readonly MigrationType _type;

        protected SingleTableOperator(MigrationType type)
        {
            _type = type;
        }

        /// <summary>
        /// 目标源的连接键
        /// </summary>
        protected override string GetDbKey()
        {
            return MigrationCommon.GetDal<TEntity>().Get(where => where.Code == _code).DbKey;
        }

        /// <summary>
        /// 目标源参数
        /// </summary>
        public OperatorArgs GetOperatorArgs()
        {
            CheckInit();
            TEntity entity = MigrationCommon.GetDal<TEntity>().Get(where => where.Code == _code, false);
            TableOperatorArgs args = NewArgs(entity.Code, entity.DbKey, _type);
            args.Tables.Add(ToInfo(entity.MappingTable, entity.TableContent, entity.TableName, entity.MappingKey, entity.Fields));
            return args;
        }

        /// <summary>
        /// 保存目标源：只存第一个表对应
        /// </summary>
        public void SaveOperator(OperatorArgs args)
        {
            TableOperatorArgs tableArgs = args as TableOperatorArgs;
            TableMappingInfo table = tableArgs.Tables[0];
            TEntity entity = new TEntity
            {
                Code = tableArgs.Code,
                DbKey = tableArgs.DbKey,
                MappingTable = table.Name,
                TableName = table.MappingTable,
                MappingKey = table.MappingKey,
                TableContent = table.Comment
            };
            List<TField> fields = ToEntities(table, tableArgs.Code);
            InTransaction(db =>
            {
                db.GetDal<TEntity>().Add(entity, false);
                db.GetDal<TField>().Add(fields, false);
                SavePolicys(db, tableArgs.Code, tableArgs.Policys, MigrationModule.Operator);
            });
        }

        /// <summary>
        /// 删除目标源及其字段对应、策略
        /// </summary>
        public void DeleteOperator()
        {
            CheckInit();
            InTransaction(db =>
            {
                db.GetDal<TField>().Delete(where => where.ParentCode == _code);
                DeletePolicys(db, _code, MigrationModule.Operator);
                db.GetDal<TEntity>().Delete(where => where.Code == _code);
            });
        }

        /// <summary>
        /// 单表目标源没有主从表关系
        /// </summary>
        public void UpdateOperatorRation(Ralation ralation)
        {
            throw new NotSupportedException("单表目标源没有主从表关系");
        }
    }

    /// <summary>
    /// 多表目标源的表对应、字段对应与主从表关系的存取；主表实体由各库的目标源自己存取，TTable 为各库的表对应实体
    /// </summary>
    public abstract class MultTableOperator<TTable, TField> : TableOperator<TField>
        where TTable : TableMappingEntityBase<TField>, new()
        where TField : FieldMappingEntityBase, new()
    {
        /// <summary>
        /// 目标源参数：表对应与主从表关系
        /// </summary>
        protected TableOperatorArgs NewArgs(string code, string dbKey, MigrationType type, Ralation ralation, IEnumerable<TTable> tables)
        {
            TableOperatorArgs args = NewArgs(code, dbKey, type);
            args.Ralation = ralation;
            foreach (TTable table in tables)
                args.Tables.Add(ToInfo(table.MappingTable, table.TableContent, table.TableName, table.MappingKey, table.Fields));
            return args;
        }

        /// <summary>
        /// 在事务中写入表对应、字段对应、主从表关系与策略
        /// </summary>
        protected void AddTables(IDbProvider db, TableOperatorArgs args)
        {
            List<TTable> tables = ToTables(args);
            db.GetDal<TTable>().Add(tables, false);
            foreach (TTable table in tables)
                db.GetDal<TField>().Add(table.Fields, false);
            db.GetDal<RalationDetailEntity>().Add(ToDetails(args.Ralation, args.Code), false);
            SavePolicys(db, args.Code, args.Policys, MigrationModule.Operator);
        }

        /// <summary>
        /// 表对应参数转为表对应实体（含字段对应）
        /// </summary>
        static List<TTable> ToTables(TableOperatorArgs args)
        {
            return args.Tables.Select(table =>
            {
                string key = Guid.NewGuid().ToString();
                return new TTable
                {
                    KeyId = key,
                    OperatorCode = args.Code,
                    MappingTable = table.Name,
                    TableName = table.MappingTable,
                    MappingKey = table.MappingKey,
                    TableContent = table.Comment,
                    Fields = ToEntities(table, key)
                };
            }).ToList();
        }

        /// <summary>
        /// 在事务中删除表对应、字段对应、主从表关系与策略
        /// </summary>
        protected void DeleteTables(IDbProvider db)
        {
            foreach (TTable table in db.GetQuery<TTable>().Where(a => a.OperatorCode == _code))
                db.GetDal<TField>().Delete(where => where.ParentCode == table.KeyId);
            db.GetDal<TTable>().Delete(where => where.OperatorCode == _code);
            db.GetDal<RalationDetailEntity>().Delete(where => where.OperatorCode == _code);
            DeletePolicys(db, _code, MigrationModule.Operator);
        }

        /// <summary>
        /// 在事务中以新的从表关系替换原有关系
        /// </summary>
        protected void ReplaceDetails(IDbProvider db, Ralation ralation)
        {
            db.GetDal<RalationDetailEntity>().Delete(where => where.OperatorCode == _code);
            db.GetDal<RalationDetailEntity>().Add(ToDetails(ralation, _code), false);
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
    }
}
