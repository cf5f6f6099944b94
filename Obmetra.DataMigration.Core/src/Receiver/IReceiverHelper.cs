using System.Data;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;
namespace Obmetra.DataMigration.Core.Receiver
{

    /// <summary>
    /// 接收端数据操作接口(依赖具体数据链接)
    /// </summary>
    public interface IReceiverHelper
    {
        /// <summary>
        /// 数据接收者
        /// </summary>
        DataBaseReceiver TheReceiver { get; set; }

        /// <summary>
        /// 数据库特征工具
        /// </summary>
        IDataBaseCharacterHelper DataBaseCharacterHelper { get; set; }

        /// <summary>
        /// 根据表映射对象获取插入或更新数据的语句（硬编码模式）
        /// </summary>
        /// <param name="TableMap">表映射对象</param>
        /// <returns></returns>
        string GetInsertOrUpdateCmd_StrSql(TableMapping TableMap);

        /// <summary>
        /// 根据表映射对象、数据获取插入或更新数据的参数数组
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="TableMap"></param>
        /// <returns></returns>
        DbParameterCollection GetInsertOrUpdateCmd_Parameter(DataRow dr, TableMapping TableMap);

        /// <summary>
        /// 根据表映射对象获取删除数据的语句
        /// </summary>
        /// <param name="TableMap"></param>
        /// <param name="strFKey">外键</param>
        /// <returns></returns>
        string GetDeleteCmd_StrSql(TableMapping TableMap, string strFKey);

        /// <summary>
        /// 初始化删除数据的命令对象集合的参数
        /// </summary>
        /// <param name="MainTableRow"></param>
        /// <param name="strKeyCode"></param>
        /// <param name="strValueCode"></param>
        /// <returns></returns>
        DbParameterCollection GetDeleteCmd_Parameter(DataRow MainTableRow, string strKeyCode, string strValueCode);

        /// <summary>
        /// 获取接收者版本号命令
        /// </summary>
        /// <returns></returns>
        DbCommand GetVersionNumberCmd();

        /// <summary>
        /// 设置接收者数据库版本号命令
        /// </summary>
        /// <param name="VersionNumber"></param>
        /// <returns></returns>
        DbCommand SetVersionNumberCmd(string VersionNumber);

        /// <summary>
        /// 是否可用
        /// </summary>
        /// <returns></returns>
        bool IsUsable();
    }
}
