using System;
using System.Collections.Generic;
using LinqToDB;
using LinqToDB.Data;

namespace Orm
{
    /// <summary>
    /// 一个线程对一个上下文的会话：平时每次操作用一个自动开关连接的 DbContext（一个查询未读完时另一个查询用自己的连接），
    /// 事务期间所有操作用事务所在的连接（同一线程同一连接键的服务共用）。
    /// </summary>
    class Session
    {
        [ThreadStatic]
        static Dictionary<BaseDbContext, Session> sessions;

        readonly BaseDbContext context;

        Session(BaseDbContext context)
        {
            this.context = context;
        }

        public static Session For(BaseDbContext context)
        {
            if (sessions == null)
                sessions = new Dictionary<BaseDbContext, Session>();
            Session session;
            if (!sessions.TryGetValue(context, out session))
            {
                session = new Session(context);
                sessions.Add(context, session);
            }
            return session;
        }

        /// <summary>
        /// 事务所在的连接，没有事务时为 null
        /// </summary>
        public DataConnection Transaction { get; private set; }

        /// <summary>
        /// 当前操作所用的上下文
        /// </summary>
        public IDataContext Current
        {
            get
            {
                if (Transaction != null)
                    return Transaction;
                return context.Configuration.CreateDbContext();
            }
        }

        public DataOptions Options
        {
            get { return context.Configuration.Options; }
        }

        /// <summary>
        /// 在事务中执行；已在事务中时并入外层事务
        /// </summary>
        public void Run(Action action, System.Data.IsolationLevel isolationLevel)
        {
            if (Transaction != null)
            {
                action();
                return;
            }
            using (var connection = new DataConnection(Options))
            {
                if (isolationLevel == System.Data.IsolationLevel.Unspecified)
                    connection.BeginTransaction();
                else
                    connection.BeginTransaction(isolationLevel);
                Transaction = connection;
                try
                {
                    action();
                    connection.CommitTransaction();
                }
                catch
                {
                    connection.RollbackTransaction();
                    throw;
                }
                finally
                {
                    Transaction = null;
                }
            }
        }
    }
}
