using System;
using System.Data;
using System.Text;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.DatabaseAccess;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Receiver
{
    /// <summary>
    /// SqlServer数据库接收器助手；字段的取舍与 Oracle 助手相同，参数名为 @字段名#
    /// </summary>
    public class SqlServerReceiverHelper : IReceiverHelper
    {
        /// <summary>
        /// 依附的数据库接收器
        /// </summary>
        public DataBaseReceiver TheReceiver { get; set; }

        /// <summary>
        /// 获取数据库字符助手
        /// </summary>
        public IDataBaseCharacterHelper DataBaseCharacterHelper
        {
            get { return new SqlServerCharacterHelper(); }
            set { }
        }

        /// <summary>
        /// 生成插入或更新命令：按主键 UPDATE，没有更新到行时 INSERT
        /// </summary>
        public string GetInsertOrUpdateCmd_StrSql(TableMapping tableMap)
        {
            StringBuilder fields = new StringBuilder();
            StringBuilder values = new StringBuilder();
            StringBuilder updates = new StringBuilder();
            string pkValue = "";
            foreach (FieldMapping fieldMap in tableMap.FieldMappings)
            {
                if (IsSkipped(fieldMap))
                    continue;
                string value = "@" + fieldMap.ReceiverField.FieldName + "#";
                if (fieldMap.IsReceiverEncrypt)
                    value = "EncryptByKey(Key_GUID('mbskey_cusdata'), " + value + ")";
                if (fieldMap.ReceiverField.IsPrimaryKey)
                    pkValue = value;
                fields.Append("[" + fieldMap.ReceiverField.FieldName + "],");
                values.Append(value + ",");
                if (HasProviderField(fieldMap))
                    updates.Append("[" + fieldMap.ReceiverField.FieldName + "]=" + value + ",");
            }
            StringBuilder sql = new StringBuilder();
            // 加密字段用的对称密钥须在本批中先打开（未打开时 EncryptByKey 得 NULL），同数据引擎的写法
            if (tableMap.FieldMappings.Exists(t => !IsSkipped(t) && t.IsReceiverEncrypt))
                sql.Append("OPEN SYMMETRIC KEY mbskey_cusdata DECRYPTION BY CERTIFICATE cert_mbs ");
            sql.Append("UPDATE [" + tableMap.ReceiverTable.Name + "] SET ");
            sql.Append(updates.ToString().TrimEnd(','));
            sql.Append(" WHERE [" + tableMap.ReceiverTable.SinglePrimaryKey + "] = " + pkValue);
            sql.Append(" IF @@ROWCOUNT = 0 INSERT INTO [" + tableMap.ReceiverTable.Name + "] (");
            sql.Append(fields.ToString().TrimEnd(','));
            sql.Append(") VALUES (");
            sql.Append(values.ToString().TrimEnd(','));
            sql.Append(")");
            return sql.ToString();
        }

        /// <summary>
        /// 获取Insert or Update命令的参数：无映射或空值时用默认值，不可为空的供应字段为空时用?占位
        /// </summary>
        public DbParameterCollection GetInsertOrUpdateCmd_Parameter(DataRow dr, TableMapping tableMap)
        {
            DbParameterCollection paras = new DbParameterCollection();
            foreach (FieldMapping fieldMap in tableMap.FieldMappings)
            {
                if (IsSkipped(fieldMap))
                    continue;
                DbParameter parameter = new DbParameter();
                parameter.Name = "@" + fieldMap.ReceiverField.FieldName + "#";
                bool mapped = HasProviderField(fieldMap);
                if (fieldMap.HasDefault)
                {
                    if (!mapped || dr[fieldMap.ProviderField.FieldName] == DBNull.Value
                        || string.IsNullOrEmpty(dr[fieldMap.ProviderField.FieldName].ToString()))
                        parameter.Value = DataBaseCharacterHelper.DefaultValueTypeConvert(fieldMap);
                    else
                        parameter.Value = DataBaseCharacterHelper.ParameterValueTyped(fieldMap.ReceiverField.DataType, dr[fieldMap.ProviderField.FieldName]);
                }
                else if (!mapped)
                    parameter.Value = DBNull.Value;
                else
                {
                    object value = dr[fieldMap.ProviderField.FieldName];
                    if (!fieldMap.ProviderField.CanNull && string.IsNullOrEmpty(value.ToString()))
                        parameter.Value = "?";
                    else
                        parameter.Value = DataBaseCharacterHelper.ParameterValueTyped(fieldMap.ReceiverField.DataType, value);
                }
                paras.Add(parameter);
            }
            return paras;
        }

        /// <summary>
        /// 获取删除命令
        /// </summary>
        public string GetDeleteCmd_StrSql(TableMapping tableMap, string strFKey)
        {
            return "DELETE FROM [" + tableMap.ReceiverTable.Name + "] WHERE [" + strFKey + "] = @" + strFKey + "#";
        }

        /// <summary>
        /// 删除命令的参数，值取自行的 KeyId_ 列
        /// </summary>
        public DbParameterCollection GetDeleteCmd_Parameter(DataRow MainTableRow, string strKeyCode, string strValueCode)
        {
            DbParameterCollection paras = new DbParameterCollection();
            paras.Add(new DbParameter { Name = "@" + strKeyCode + "#", Value = MainTableRow["KeyId_"] });
            return paras;
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        public DbCommand GetVersionNumberCmd()
        {
            DbCommand dbCmd = new DbCommand();
            dbCmd.strSql = "SELECT Version FROM XT_VersionRecord WHERE KeyValue = @KeyValue#";
            dbCmd.Parameters.Add(new DbParameter { Name = "@KeyValue#", Value = TheReceiver.migrObj.MigrObjCode });
            return dbCmd;
        }

        /// <summary>
        /// 设置版本号，同时解除锁定
        /// </summary>
        public DbCommand SetVersionNumberCmd(string versionNumber)
        {
            string strsql = @"UPDATE XT_VersionRecord SET VERSION = @VERSION#, VERSIONTIME = GETDATE(), LOCKED = 0, LOCKTIME = NULL WHERE KeyValue = @KeyValue#
                IF @@ROWCOUNT = 0
                INSERT INTO XT_VersionRecord (KEYVALUE, SOURCE, VERSION, VERSIONTIME, LOCKED, LOCKTIME)
                VALUES (@KeyValue#, @KeyValue#, @VERSION#, GETDATE(), 0, NULL)";
            DbParameterCollection paras = new DbParameterCollection();
            paras.Add(new DbParameter { Name = "@KeyValue#", Value = TheReceiver.migrObj.MigrObjCode });
            paras.Add(new DbParameter { Name = "@VERSION#", Value = versionNumber });
            return new DbCommand { strSql = strsql, Parameters = paras };
        }

        /// <summary>
        /// 数据库的可用连接；连接或查询失败时抛出
        /// </summary>
        public bool IsUsable()
        {
            DmDbProvider dbAdapter = new DmDbProvider().Init(TheReceiver.DBAreaID, TheReceiver.DBKey);
            dbAdapter.GetDbHelper().ExcuteQuery("select getdate()", null);
            return true;
        }

        /// <summary>
        /// 自增字段，以及无供应字段、可为空且无默认值的字段，不写入
        /// </summary>
        static bool IsSkipped(FieldMapping fieldMap)
        {
            return fieldMap.ReceiverField.IsAutoIncr
                || (!HasProviderField(fieldMap) && fieldMap.ReceiverField.CanNull && !fieldMap.HasDefault);
        }

        static bool HasProviderField(FieldMapping fieldMap)
        {
            return fieldMap.ProviderField != null && !string.IsNullOrWhiteSpace(fieldMap.ProviderField.FieldName);
        }
    }
}
