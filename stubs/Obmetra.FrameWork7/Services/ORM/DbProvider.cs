// 代替外部框架 Obmetra.FrameWork7 的数据库访问入口：实体存取交给 linq2db（MariaDB，MySqlConnector）。
// 事务在本线程内按连接串共用：一个入口开始事务后，同一连接串的其它入口（包括再次开始事务的）都在这个事务里执行，
// 最外层提交时才提交；任一层回滚即回滚整个事务。入口结束过一个事务后再开始的事务（如逐行提交），到它的第一条语句才开始或加入，
// 没执行语句就被丢下的（如该行在执行前失败）不留下事务给其它入口加入。
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// 本线程各连接串上开着的事务
        /// </summary>
        [ThreadStatic]
        static Dictionary<string, Scope> scopes;

        readonly string providerName;
        readonly string connectionString;
        Scope joined;
        bool deferred;
        bool ended;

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
        /// 本线程在此连接串上开着的事务的连接与事务，没有时为 null
        /// </summary>
        internal DbConnection Connection
        {
            get { return Use() == null ? null : Current.Connection; }
        }

        internal DbTransaction Transaction
        {
            get { return Current == null ? null : Current.Transaction; }
        }

        public IQuery<T> GetQuery<T>() where T : class
        {
            Scope scope = Use();
            IDataContext db = scope != null ? scope.Data() : new DataContext(Options());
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

        /// <summary>
        /// 开始事务：本线程在此连接串上已有事务时加入它；本入口上一个事务未结束时先回滚；
        /// 本入口结束过事务时，到第一条语句才开始或加入
        /// </summary>
        public void Begin()
        {
            if (joined != null || deferred)
                Rollback();
            deferred = ended;
            if (!deferred)
                Join();
        }

        void Join()
        {
            deferred = false;
            Scope scope = Current;
            if (scope == null)
            {
                scope = new Scope();
                scope.Connection = DbHelper.Open(providerName, connectionString);
                scope.Transaction = scope.Connection.BeginTransaction();
                if (scopes == null)
                    scopes = new Dictionary<string, Scope>();
                scopes[connectionString] = scope;
            }
            scope.Depth++;
            joined = scope;
        }

        /// <summary>
        /// 提交：最外层才真正提交；事务已被回滚时抛出
        /// </summary>
        public void Commit()
        {
            Scope scope = Leave();
            if (scope == null)
                return;
            if (Current != scope)
                throw new InvalidOperationException("事务已回滚");
            if (--scope.Depth > 0)
                return;
            try
            {
                scope.Transaction.Commit();
            }
            finally
            {
                End(scope);
            }
        }

        /// <summary>
        /// 回滚整个事务
        /// </summary>
        public void Rollback()
        {
            Scope scope = Leave();
            if (scope == null || Current != scope)
                return;
            try
            {
                scope.Transaction.Rollback();
            }
            finally
            {
                End(scope);
            }
        }

        public void Dispose()
        {
            Rollback();
        }

        /// <summary>
        /// 执行一次实体操作
        /// </summary>
        internal TResult Run<TResult>(Func<IDataContext, TResult> action)
        {
            Scope scope = Use();
            if (scope != null)
                return action(scope.Data());
            using (DataContext db = new DataContext(Options()))
                return action(db);
        }

        /// <summary>
        /// 结束本入口的事务，返回它加入的事务
        /// </summary>
        Scope Leave()
        {
            Scope scope = joined;
            ended |= scope != null || deferred;
            joined = null;
            deferred = false;
            return scope;
        }

        /// <summary>
        /// 执行语句前：推迟的事务此时开始或加入；返回本线程在此连接串上的事务
        /// </summary>
        Scope Use()
        {
            if (deferred)
                Join();
            return Current;
        }

        Scope Current
        {
            get
            {
                Scope scope;
                return scopes != null && scopes.TryGetValue(connectionString, out scope) ? scope : null;
            }
        }

        DataOptions Options()
        {
            return new DataOptions()
                .UseMySql(DbHelper.MySqlConnectionString(connectionString), MySqlVersion.MariaDB10, MySqlProvider.MySqlConnector)
                .UseMappingSchema(schema)
                .UseAfterConnectionOpened(DbHelper.SetSessionMode, null);
        }

        void End(Scope scope)
        {
            scopes.Remove(connectionString);
            if (scope.DataConnection != null)
                scope.DataConnection.Dispose();
            scope.Connection.Dispose();
        }

        static MappingSchema CreateSchema()
        {
            MappingSchema mappingSchema = new MappingSchema();
            mappingSchema.AddMetadataReader(new EntityMetadataReader());
            return mappingSchema;
        }

        /// <summary>
        /// 一个开着的事务
        /// </summary>
        class Scope
        {
            public DbConnection Connection;
            public DbTransaction Transaction;
            public DataConnection DataConnection;
            public int Depth;

            /// <summary>
            /// 事务上的 linq2db 连接
            /// </summary>
            public DataConnection Data()
            {
                if (DataConnection == null)
                {
                    IDataProvider dataProvider = MySqlTools.GetDataProvider(MySqlVersion.MariaDB10, MySqlProvider.MySqlConnector);
                    DataConnection = new DataConnection(new DataOptions().UseTransaction(dataProvider, Transaction).UseMappingSchema(schema));
                }
                return DataConnection;
            }
        }
    }
}
