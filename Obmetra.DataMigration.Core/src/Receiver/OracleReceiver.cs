/*
 * Oracle receiver whose constructor attaches a new OracleReceiverHelper and points the helper back
 * at this receiver, so the helper can read the receiver's connection settings and migration
 * object.
 */
using System.Xml.Serialization;
using Obmetra.DataMigration.Core.Util;
namespace Obmetra.DataMigration.Core.Receiver
{
    /// <summary>
    /// 数据接收端,描述一个Oracle数据接收端
    /// </summary>
    public class OracleReceiver : DataBaseReceiver
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public OracleReceiver()
            : base()
        {
            OracleReceiverHelper receiverHelper = new OracleReceiverHelper();
            receiverHelper.TheReceiver = this;
            this.ReceiverHelper = receiverHelper;
        }
    }
}
