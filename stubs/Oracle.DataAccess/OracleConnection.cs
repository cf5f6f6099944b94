// 代替 Oracle 数据提供程序 Oracle.DataAccess.Client 的连接：本机没有 Oracle 服务器，打开连接如同连不上服务器一样失败。
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// Oracle 连接
    /// </summary>
    public sealed class OracleConnection : DbConnection
    {
        string connectionString;

        public OracleConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        public override string DataSource
        {
            get { return string.Empty; }
        }

        public override string ServerVersion
        {
            get { return string.Empty; }
        }

        public override ConnectionState State
        {
            get { return ConnectionState.Closed; }
        }

        /// <summary>
        /// 没有监听程序可连
        /// </summary>
        public override void Open()
        {
            throw new OracleException("ORA-12541: TNS:no listener");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("连接未打开");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("连接未打开");
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new InvalidOperationException("连接未打开");
        }
    }

    /// <summary>
    /// Oracle 错误
    /// </summary>
    public sealed class OracleException : DbException
    {
        public OracleException(string message) : base(message)
        {
        }
    }
}
