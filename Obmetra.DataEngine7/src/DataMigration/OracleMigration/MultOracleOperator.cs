using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.OracleMigration
{
    /// <summary>
    /// Oracle多表目标源：主表及其从表（按主从表关系）交给导数策略写入
    /// </summary>
    public class MultOracleOperator : MultTableOperator<OracleTableMappingEntity, OracleFieldMappingEntity>, IDataOperator
    {
        /// <summary>
        /// 初始化，读入目标源的策略
        /// </summary>
        public IDataOperator Initialize(string code)
        {
            Init(code, new OracleOperatorContext(this));
            return this;
        }

        /// <summary>
        /// 目标源的连接键
        /// </summary>
        protected override string GetDbKey()
        {
            return MigrationCommon.GetDal<MultOracleOperatorEntity>().Get(where => where.Code == _code).DbKey;
        }

        /// <summary>
        /// 目标源参数
        /// </summary>
        public OperatorArgs GetOperatorArgs()
        {
            CheckInit();
            MultOracleOperatorEntity entity = MigrationCommon.GetDal<MultOracleOperatorEntity>().Get(where => where.Code == _code, false);
            Ralation ralation = new Ralation { PrimaryTable = entity.PrimaryTable, PrimaryField = entity.PrimaryField, Details = entity.Ralations };
            return NewArgs(entity.Code, entity.DbKey, MigrationType.MultipleOracle, ralation, entity.Tables);
        }

        /// <summary>
        /// 保存目标源：表对应、字段对应、主从表关系与策略在一个事务中写入
        /// </summary>
        public void SaveOperator(OperatorArgs args)
        {
            TableOperatorArgs tableArgs = args as TableOperatorArgs;
            MultOracleOperatorEntity entity = new MultOracleOperatorEntity
            {
                Code = tableArgs.Code,
                DbKey = tableArgs.DbKey,
                PrimaryTable = tableArgs.Ralation.PrimaryTable,
                PrimaryField = tableArgs.Ralation.PrimaryField
            };
            InTransaction(db =>
            {
                db.GetDal<MultOracleOperatorEntity>().Add(entity, false);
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
                db.GetDal<MultOracleOperatorEntity>().Delete(where => where.Code == _code);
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
                MultOracleOperatorEntity entity = db.GetDal<MultOracleOperatorEntity>().Get(where => where.Code == _code, false);
                entity.PrimaryTable = ralation.PrimaryTable;
                entity.PrimaryField = ralation.PrimaryField;
                db.GetDal<MultOracleOperatorEntity>().Update(entity);
                ReplaceDetails(db, ralation);
            });
        }
    }
}
