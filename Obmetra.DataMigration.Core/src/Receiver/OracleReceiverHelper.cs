/*
 * Builds the Oracle SQL text and parameter collections a database receiver runs: an anonymous
 * PL/SQL block that updates a row by primary key and inserts it when no row matched, a delete by
 * key, and a read and an upsert of the version record in XT_VersionRecord.
 * GetInsertOrUpdateCmd_StrSql and GetInsertOrUpdateCmd_Parameter apply the same skip rules to the
 * table's field mappings, so each placeholder of the form :Field# in the SQL has a parameter of
 * exactly that name. The attached receiver supplies the migration object code for the version
 * commands and the area and key that IsUsable connects with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;
using System.Data;
using Oracle.DataAccess.Client;
using Obmetra.DataMigration.Core.DatabaseAccess;
namespace Obmetra.DataMigration.Core.Receiver
{
    /// <summary>
    /// Oracle数据库接收器助手
    /// </summary>
    public class OracleReceiverHelper : IReceiverHelper
    {
        /// <summary>
        /// Set by the receiver's constructor; GetVersionNumberCmd, SetVersionNumberCmd and IsUsable
        /// read it, so it must be set before they are called.
        /// </summary>
        private DataBaseReceiver _theReceiver;
        /// <summary>
        /// 依附的数据库接收器
        /// </summary>
        public DataBaseReceiver TheReceiver
        {
            get { return _theReceiver; }
            set { _theReceiver = value; }
        }
        /// <summary>
        /// 获取数据库字符助手
        /// </summary>
        public Core.Architecture.IDataBaseCharacterHelper DataBaseCharacterHelper
        {
            get
            {
                // A new OracleCharacterHelper is created on every read, so each default or typed
                // value in the parameter loop uses a fresh instance.
                return new DataMigration.Core.Architecture.OracleCharacterHelper();
            }
            set
            {
                value = new DataMigration.Core.Architecture.OracleCharacterHelper();
            }
        }
        /// <summary>
        /// 生成插入或更新命令
        /// </summary>
        /// <param name="tableMap"></param>
        /// <returns></returns>
        public string GetInsertOrUpdateCmd_StrSql(DataMigration.Core.Architecture.TableMapping tableMap)
        {
             StringBuilder strSql = new StringBuilder();
            StringBuilder filedbuilder = new StringBuilder();
            StringBuilder valuebuilder = new StringBuilder();
            StringBuilder updatevaluebuilder = new StringBuilder();
            // Stays empty unless some mapped receiver field is flagged as primary key; the
            // UPDATE's WHERE clause is built from it, so the table mapping needs such a field.
            string pkvalue = "";
            //接收端主键字段名
             string pk = tableMap.ReceiverTable.SinglePrimaryKey;
            //先把INSERT语句组织好
             foreach (Architecture.FieldMapping fieldMap in tableMap.FieldMappings)
            {
                // Auto-increment receiver fields stay out of the column list, VALUES and SET,
                // leaving the database to generate them.
                if (fieldMap.ReceiverField.IsAutoIncr)
                {
                    //自增字段不处理
                    continue;
                }
                //如果接收端可为空且无默认值，而发送端无此字段，则跳过
                bool cantnull = (fieldMap.ProviderField == null || string.IsNullOrWhiteSpace(fieldMap.ProviderField.FieldName))
                    && fieldMap.ReceiverField.CanNull && !fieldMap.HasDefault;
                // Example: a receiver field NOTE that is nullable, has no default and has no
                // provider field is left out entirely; the parameter builder applies the same
                // test, so it gets no parameter either.
                if (cantnull)
                {
                    continue;
                }
                // Double-quoted names make Oracle match them case-sensitively to the receiver
                // field names as written.
                filedbuilder.Append("\"" + fieldMap.ReceiverField.FieldName + "\"");
                filedbuilder.Append(",");
                //无论可不可为空，INSERT中都会使用此字段
                StringBuilder sbvalue = new StringBuilder();
                if (fieldMap.IsReceiverEncrypt)
                {
                    sbvalue.Append("sys.EncryptByKey(");
                    // The placeholder text :Name# must equal the parameter Name set in
                    // GetInsertOrUpdateCmd_Parameter.
                    sbvalue.Append(":" + fieldMap.ReceiverField.FieldName + "#");
                    sbvalue.Append(")");
                }
                else
                {
                    sbvalue.Append(":" + fieldMap.ReceiverField.FieldName + "#");
                }
                //如果是主键，记下主键的参数名
                if (fieldMap.ReceiverField.IsPrimaryKey)
                {
                    // Captured before the comma is appended, so pkvalue holds only the
                    // placeholder, or the wrapped call, for the WHERE clause.
                    pkvalue = sbvalue.ToString();
                }
                // Every VALUES and SET entry ends with a comma; the last one is stripped when the
                // statement is assembled.
                sbvalue.Append(",");
                valuebuilder.Append(sbvalue.ToString());
                //如果发送端有字段映射，则UPDATE中使用此字段
                if (fieldMap.ProviderField != null && !string.IsNullOrWhiteSpace(fieldMap.ProviderField.FieldName))
                {
                    // Fields filled only from defaults or DBNull appear in the INSERT but not in
                    // SET, so an update leaves their current values in place.
                    updatevaluebuilder.Append("\"" + fieldMap.ReceiverField.FieldName + "\"");
                    updatevaluebuilder.Append("=");
                    updatevaluebuilder.Append(sbvalue.ToString());
                }
            }
            // Traced for table T with primary key ID and mapped field NAME: BEGIN UPDATE "T" SET
            // "ID"=:ID#,"NAME"=:NAME# where "ID" = :ID#; IF SQL%ROWCOUNT = 0 THEN INSERT INTO "T"
            // ( "ID","NAME" ) VALUES ( :ID#,:NAME# ); END IF; END;
            strSql.Append(" BEGIN ");
            strSql.Append(" UPDATE ");
            strSql.Append("\"" + tableMap.ReceiverTable.Name + "\"");
            strSql.Append(" SET ");
            // Remove drops the trailing comma; if no field has a provider mapping the builder is
            // empty and Remove(-1, 1) throws ArgumentOutOfRangeException.
            strSql.Append(updatevaluebuilder.ToString().Remove(updatevaluebuilder.ToString().Length - 1, 1));
            strSql.Append(" where ");
            strSql.Append("\"" + pk + "\"");
            strSql.Append(" = ");
            strSql.Append(pkvalue);
            strSql.Append(";");
            // SQL%ROWCOUNT is the number of rows the UPDATE touched, so the INSERT runs only when
            // no row had this key.
            strSql.Append(" IF SQL%ROWCOUNT = 0 THEN ");
            strSql.Append(" INSERT INTO ");
            strSql.Append("\"" + tableMap.ReceiverTable.Name + "\"");
            strSql.Append(" ( ");
            strSql.Append(filedbuilder.ToString().Remove(filedbuilder.ToString().Length - 1, 1));
            strSql.Append(" ) ");
            strSql.Append(" VALUES ");
            strSql.Append(" ( ");
            strSql.Append(valuebuilder.ToString().Remove(valuebuilder.ToString().Length - 1, 1));
            strSql.Append(" ); ");
            strSql.Append(" END IF; ");
            strSql.Append(" END;");
            return strSql.ToString();
        }
        /// <summary>
        /// 获取Insert or Update命令的参数
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="tableMap"></param>
        /// <returns></returns>
        public DbParameterCollection GetInsertOrUpdateCmd_Parameter(DataRow dr, Architecture.TableMapping tableMap)
        {
            // The loop mirrors the skip rules of GetInsertOrUpdateCmd_StrSql; a field skipped here
            // but not there would leave its placeholder without a parameter.
            DbParameterCollection paras = new DbParameterCollection();
            foreach (Architecture.FieldMapping fieldMap in tableMap.FieldMappings)
            {
                if (fieldMap.ReceiverField.IsAutoIncr)
                {
                    //自增字段不处理
                    continue;
                }

                //如果接收端可为空且无默认值，而发送端无此字段，则跳过
                bool cantnull = (fieldMap.ProviderField == null || string.IsNullOrWhiteSpace(fieldMap.ProviderField.FieldName))
                    && fieldMap.ReceiverField.CanNull && !fieldMap.HasDefault;
                if (cantnull)
                {
                    continue;
                }

                DbParameter addParameter = new DbParameter();
                //参数名以:开头、以#结尾
                addParameter.Name = ":" + fieldMap.ReceiverField.FieldName + "#";

                bool hafieldmap = fieldMap.ProviderField != null && !string.IsNullOrWhiteSpace(fieldMap.ProviderField.FieldName);//是有字段映射的
                //如果接收端不为空且有默认值（前面对可为空已经做了统一处理，所以这里就没有CanNull的考虑）
                //并不代表发送端一定没字段映射,当发送端有字段映射,但值是null时(dr[fieldMap.ProviderField.FieldName] == DBNull.Value)同样要用默认值
                if (fieldMap.HasDefault)
                {
                    // Example: a mapped field with a default whose row value is DBNull or an empty
                    // string gets DefaultValueTypeConvert's result, while a non-empty value such
                    // as "5" is typed through ParameterValueTyped for the receiver data type.
                    if (!hafieldmap || dr[fieldMap.ProviderField.FieldName] == DBNull.Value
                        || string.IsNullOrEmpty(dr[fieldMap.ProviderField.FieldName].ToString()))
                    {
                        //无映射或空值时采用默认值,有映射则采用发送端的值
                        addParameter.Value = DataBaseCharacterHelper.DefaultValueTypeConvert(fieldMap);
                    }
                    else
                    {
                        addParameter.Value = DataBaseCharacterHelper.ParameterValueTyped(fieldMap.ReceiverField.DataType, dr[fieldMap.ProviderField.FieldName]);
                    }
                }
                else
                {
                    //无默认值
                    if (fieldMap.ReceiverField.CanNull && !hafieldmap)
                    {
                        continue;
                    }
                    if (!hafieldmap)
                    {
                        // Reached for a receiver field that is not nullable, has no default and
                        // has no provider mapping: its placeholder is in the INSERT, so it still
                        // gets a parameter, with DBNull as the value.
                        addParameter.Value = DBNull.Value;
                        paras.Add(addParameter);
                        continue;
                    }

                    // Read by the provider column name, so the DataRow must contain that column or
                    // the indexer throws.
                    object obj = dr[fieldMap.ProviderField.FieldName];
                    //发送端不可为空但值为空时用?占位
                    if (!fieldMap.ProviderField.CanNull && string.IsNullOrEmpty(obj.ToString()))
                    {
                        // DBNull.ToString() returns an empty string, so a DBNull from a
                        // non-nullable provider field also gets "?" here.
                        addParameter.Value = "?";
                    }
                    else
                    {
                        //有映射时采用发送端的值
                        addParameter.Value = DataBaseCharacterHelper.ParameterValueTyped(fieldMap.ReceiverField.DataType, obj);
                    }
                }
                paras.Add(addParameter);
            }
            return paras;
        }

        /// <summary>
        /// 获取删除命令
        /// </summary>
        /// <param name="tableMap"></param>
        /// <param name="strFKey"></param>
        /// <returns></returns>
        public string GetDeleteCmd_StrSql(DataMigration.Core.Architecture.TableMapping tableMap, string strFKey)
        {
            // Table and key names are double-quoted, as in the upsert, so Oracle matches them
            // case-sensitively. The placeholder must match the name built in GetDeleteCmd_Parameter.
            return "delete from \"" + tableMap.ReceiverTable.Name + "\" where  \"" + strFKey + "\" = :" + strFKey + "#";
        }
        /// <summary>
        /// Builds the single parameter for GetDeleteCmd_StrSql; its name matches the placeholder
        /// only when strKeyCode is the same text as strFKey, and its value is read from the KeyId_
        /// column of the main-table row, which must be present.
        /// </summary>
        public DbParameterCollection GetDeleteCmd_Parameter
           (System.Data.DataRow MainTableRow, string strKeyCode, string strValueCode)
        {
            DbParameterCollection paras = new DbParameterCollection();
            paras.Add(new DbParameter { Name = ":" + strKeyCode + "#", Value = MainTableRow["KeyId_"] });
            return paras;
        }
        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <returns></returns>
        public DbCommand GetVersionNumberCmd()
        {
            DbCommand dbCmd = new DbCommand();
            // Reads the stored version, keyed by the attached receiver's migration object code.
            dbCmd.strSql = "SELECT  Version FROM XT_VersionRecord WHERE KeyValue = :KeyValue#";
            DbParameterCollection paras = new DbParameterCollection();
            paras.Add(new DbParameter { Name = ":KeyValue#", Value = this.TheReceiver.migrObj.MigrObjCode });
            dbCmd.Parameters = paras;

            return dbCmd;
        }
        /// <summary>
        /// 设置版本号
        /// </summary>
        /// <returns></returns>
        public DbCommand SetVersionNumberCmd(string versionNumber)
        {
            // Writing a version also sets LOCKED to 0 and clears LOCKTIME; a first write inserts a
            // row with the object code as both KEYVALUE and SOURCE. :KeyValue# appears twice in
            // the block but is supplied by one parameter.
            string strsql = @"
                BEGIN
                UPDATE XT_VersionRecord SET
                VERSION = :VERSION#,VERSIONTIME = SYSDATE, LOCKED = 0,LOCKTIME = NULL where KeyValue=:KeyValue#;
                IF SQL%ROWCOUNT = 0 THEN
                INSERT INTO XT_VersionRecord
                ( KEYVALUE, SOURCE, VERSION, VERSIONTIME, LOCKED, LOCKTIME) VALUES
                    (:KeyValue#, :KeyValue#, :VERSION#, SYSDATE, 0, NULL);
                END IF;
                END;";

            DbParameterCollection paras = new DbParameterCollection();
            paras.Add(new DbParameter { Name = ":KeyValue#", Value = this.TheReceiver.migrObj.MigrObjCode });
            paras.Add(new DbParameter { Name = ":VERSION#", Value = versionNumber });
            return new DbCommand { strSql = strsql, Parameters = paras };
        }
        /// <summary>
        /// 数据库的可用连接
        /// </summary>
        /// <returns></returns>
        public bool IsUsable()
        {
            //数据库访问适配器
            DmDbProvider dbAdapter = new DmDbProvider();
            // Init's return value replaces the adapter, so the helper used below is the one bound
            // to the receiver's DBAreaID and DBKey.
            dbAdapter = dbAdapter.Init(TheReceiver.DBAreaID, TheReceiver.DBKey);
            // A trivial query against dual exercises the connection; nothing catches here, so the
            // method returns true only once the query completes, and any exception it throws
            // reaches the caller.
            dbAdapter.GetDbHelper().ExcuteQuery(" select   sysdate   from   dual ", null);
            return true;
        }
    }
}
