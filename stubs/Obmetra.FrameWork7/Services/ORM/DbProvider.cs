// 代替外部框架 Obmetra.FrameWork7 的数据库访问入口：实体存取交给 linq2db（MariaDB，MySqlConnector），事务用一条打开的连接。
using System;
using System.Data.Common;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider;
using LinqToDB.DataProvider.MySql;
using LinqToDB.Mapping;
using Obmetra.FrameWork7.Helper.Database;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 一个连接键对应的数据库访问入口；事务外每次操作各开各关连接，事务中都用事务的连接。
    /// </summary>
    public class DbProvider : IDbProvider, IDbProviderExtend
    {
        static readonly MappingSchema schema = CreateSchema();

        readonly string providerName;
        readonly string connectionString;
        DbConnection connection;
        DbTransaction transaction;
        DataConnection transactionData;

        public DbProvider(string providerName, string connectionString)
        {
            this.providerName = providerName;
            this.connectionString = connectionString;
        }

        /// <summary>
        /// 提供程序名（连接串配置的 providerName）
        /// </summary>
        public string ProviderName
        {
            get { return providerName; }
        }

        /// <summary>
        /// 连接串
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
        }

        /// <summary>
        /// 事务中的连接与事务，事务外为 null
        /// </summary>
        internal DbConnection Connection
        {
            get { return connection; }
        }

        internal DbTransaction Transaction
        {
            get { return transaction; }
        }

        public IQuery<T> GetQuery<T>() where T : class
        {
            IDataContext db = transaction != null ? TransactionData : new DataContext(Options());
            return new Query<T>(db.GetTable<T>());
        }

        public IDal<T> GetDal<T>() where T : class
        {
            return new Dal<T>(this);
        }

        public DbHelper GetDbHelper()
        {
            return new DbHelper(this);
        }

        public void Begin()
        {
            connection = DbHelper.Open(providerName, connectionString);
            transaction = connection.BeginTransaction();
        }

        public void Commit()
        {
            if (transaction != null)
                transaction.Commit();
            Close();
        }

        public void Rollback()
        {
            if (transaction != null)
                transaction.Rollback();
            Close();
        }

        public void Dispose()
        {
            Rollback();
        }

        /// <summary>
        /// 在当前连接上执行一次实体操作
        /// </summary>
        internal TResult Run<TResult>(Func<IDataContext, TResult> action)
        {
            if (transaction != null)
                return action(TransactionData);
            using (DataContext db = new DataContext(Options()))
                return action(db);
        }

        DataConnection TransactionData
        {
            get
            {
                if (transactionData == null)
                {
                    IDataProvider dataProvider = MySqlTools.GetDataProvider(MySqlVersion.MariaDB10, MySqlProvider.MySqlConnector);
                    transactionData = new DataConnection(new DataOptions().UseTransaction(dataProvider, transaction).UseMappingSchema(schema));
                }
                return transactionData;
            }
        }

        DataOptions Options()
        {
            return new DataOptions()
                .UseMySql(DbHelper.MySqlConnectionString(connectionString), MySqlVersion.MariaDB10, MySqlProvider.MySqlConnector)
                .UseMappingSchema(schema)
                .UseAfterConnectionOpened(DbHelper.SetSessionMode, null);
        }

        void Close()
        {
            transaction = null;
            if (transactionData != null)
            {
                transactionData.Dispose();
                transactionData = null;
            }
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        static MappingSchema CreateSchema()
        {
            MappingSchema mappingSchema = new MappingSchema();
            mappingSchema.AddMetadataReader(new EntityMetadataReader());
            return mappingSchema;
        }
    }
}
