/*
 * Carries one SQL text together with its parameter collection, the form in which the receiver
 * helpers return their version read and write commands.
 */
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.DataMigration.Core.Util;
namespace Obmetra.DataMigration.Core.Util
{
    /// <summary>
    /// 数据库命令，相当于ADO.NET中一个Command对象
    /// </summary>
    public class DbCommand
    {
        private string _strsql;
        /// <summary>
        /// sql语句
        /// </summary>
        public string strSql
        {
            get { return _strsql; }
            set { _strsql = value; }
        }
        private DbParameterCollection _parameters;
        /// <summary>
        /// 参数
        /// </summary>
        public DbParameterCollection Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
        public DbCommand()
        {
            // Both members start non-null: an empty SQL string and an empty parameter collection.
            this.strSql = string.Empty;
            this.Parameters = new DbParameterCollection();
        }
    }
}
