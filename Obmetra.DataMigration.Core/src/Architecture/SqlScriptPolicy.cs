using System.Xml.Serialization;
using Obmetra.DataMigration.Core.DatabaseAccess;
using Obmetra.DataMigration.Core.Provider;
using Obmetra.DataMigration.Core.Receiver;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 脚本策略：在迁移开始、成功或失败时，于供应商或接收者的数据库执行一段 SQL
    /// </summary>
    public class SqlScriptPolicy : IPolicy
    {
        /// <summary>
        /// 执行端
        /// </summary>
        public ScriptPoint Point { get; set; }

        /// <summary>
        /// 执行时机
        /// </summary>
        public ScriptState State { get; set; }

        /// <summary>
        /// SQL 脚本
        /// </summary>
        public string Script { get; set; }

        /// <summary>
        /// 迁移对像
        /// </summary>
        [XmlIgnore]
        public MigrationObject migrObj { get; set; }

        /// <summary>
        /// 执行脚本
        /// </summary>
        public void Run()
        {
            string dbAreaId;
            string dbKey;
            if (Point == ScriptPoint.Provider)
            {
                DataBaseProvider provider = (DataBaseProvider)migrObj.Provider;
                dbAreaId = provider.DBAreaID;
                dbKey = provider.DBKey;
            }
            else
            {
                DataBaseReceiver receiver = (DataBaseReceiver)migrObj.Receiver;
                dbAreaId = receiver.DBAreaID;
                dbKey = receiver.DBKey;
            }
            DmDbProvider dbProvider = new DmDbProvider().Init(dbAreaId, dbKey);
            dbProvider.GetDbHelper().ExcuteNonQuery(Script, null);
        }
    }
}
