/*
 * SQL Server receiver whose constructor attaches a new SqlServerReceiverHelper and gives the
 * helper a back reference to this receiver, the same two-way wiring the Oracle receiver uses.
 */
using System.Xml.Serialization;
using Obmetra.DataMigration.Core.Util;
namespace Obmetra.DataMigration.Core.Receiver
{
    /// <summary>
    /// 数据接收端,描述一个SqlServer数据接收端
    /// </summary>
    public class SqlServerReceiver : DataBaseReceiver
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SqlServerReceiver()
            : base()
        {
            SqlServerReceiverHelper receiverHelper = new SqlServerReceiverHelper();
            receiverHelper.TheReceiver = this;
            this.ReceiverHelper = receiverHelper;
        }
    }
}
