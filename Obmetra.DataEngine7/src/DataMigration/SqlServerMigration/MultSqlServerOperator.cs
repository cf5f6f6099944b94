using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.SqlServerMigration
{
    /// <summary>
    /// SqlServer多表目标源：主表及其从表（按主从表关系）交给导数策略写入
    /// </summary>
    public class MultSqlServerOperator : MultTableOperator<SqlTableMappingEntity, SqlFieldMappingEntity>, IDataOperator
    {
        /// <summary>
        /// 初始化，读入目标源的策略
        /// </summary>
        public IDataOperator Initialize(string code)
        {
            Init(code, new SqlOperatorContext(this));
            return this;
        }

        /// <summary>
        /// 目标源的连接键
        /// </summary>
        protected override string GetDbKey()
        {
            return MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _code).DbKey;
        }

        /// <summary>
        /// 目标源参数
        /// </summary>
        public OperatorArgs GetOperatorArgs()
        {
            CheckInit();
            MultSqlOperatorEntity entity = MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _code, false);
            Ralation ralation = new Ralation { PrimaryTable = entity.PrimaryTable, PrimaryField = entity.PrimaryField, Details = entity.Ralations };
            return NewArgs(entity.Code, entity.DbKey, MigrationType.MultipleSqlServer, ralation, entity.Tables);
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
            InTransaction(db =>
            {
                db.GetDal<MultSqlOperatorEntity>().Add(entity, false);
                AddTables(db, tableArgs);
            });
        }

        /// <summary>
        /// 删除目标源及其表对应、字段对应、主从表关系与策略
        /// </summary>
        public void DeleteOperator()
        {
            CheckInit();
            InTransaction(db =>
            {
                DeleteTables(db);
                db.GetDal<MultSqlOperatorEntity>().Delete(where => where.Code == _code);
            });
        }

        /// <summary>
        /// 以新的主从表关系替换原有关系
        /// </summary>
        public void UpdateOperatorRation(Ralation ralation)
        {
            CheckInit();
            InTransaction(db =>
            {
                MultSqlOperatorEntity entity = db.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _code, false);
                entity.PrimaryTable = ralation.PrimaryTable;
                entity.PrimaryField = ralation.PrimaryField;
                db.GetDal<MultSqlOperatorEntity>().Update(entity);
                ReplaceDetails(db, ralation);
            });
        }
    }
}
