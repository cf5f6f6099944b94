-- 数据迁移引擎（027 Obmetra.DataEngine7、028 Obmetra.DataMigration.Core）的库：
--   dataengine     027 的配置表与日志表（连接键 Obmetra.DataEngine、Obmetra.DataEngine.Log）
--   datamigration  028 的计划、迁移项、锁与日志（连接键 Obmetra.DataMigration）
--   dm_source、dm_target  本机 MariaDB 上的一对迁移端（供应端的变更记录表 XT_ChangeRecord，接收端的版本表 XT_VersionRecord）
DROP DATABASE IF EXISTS dataengine;
DROP DATABASE IF EXISTS datamigration;
DROP DATABASE IF EXISTS dm_source;
DROP DATABASE IF EXISTS dm_target;
CREATE DATABASE dataengine CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE datamigration CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE dm_source CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE dm_target CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
GRANT ALL PRIVILEGES ON dataengine.* TO 'alnedor'@'localhost';
GRANT ALL PRIVILEGES ON dataengine.* TO 'alnedor'@'127.0.0.1';
GRANT ALL PRIVILEGES ON datamigration.* TO 'alnedor'@'localhost';
GRANT ALL PRIVILEGES ON datamigration.* TO 'alnedor'@'127.0.0.1';
GRANT ALL PRIVILEGES ON dm_source.* TO 'alnedor'@'localhost';
GRANT ALL PRIVILEGES ON dm_source.* TO 'alnedor'@'127.0.0.1';
GRANT ALL PRIVILEGES ON dm_target.* TO 'alnedor'@'localhost';
GRANT ALL PRIVILEGES ON dm_target.* TO 'alnedor'@'127.0.0.1';
FLUSH PRIVILEGES;

USE dataengine;
CREATE TABLE DM_MigrationPlan (PlanCode varchar(100) NOT NULL PRIMARY KEY, Comment varchar(500) NULL);
CREATE TABLE DM_MigrationPlanSub (KeyId varchar(100) NOT NULL PRIMARY KEY, PlanCode varchar(100) NULL, MappingCode varchar(100) NULL, PlanPosition int NOT NULL DEFAULT 0);
CREATE TABLE DM_Mapping (MappingCode varchar(100) NOT NULL PRIMARY KEY, Comment varchar(500) NULL, ProviderCode varchar(100) NULL, OperatorCode varchar(100) NULL);
CREATE TABLE DM_Provider (Code varchar(100) NOT NULL PRIMARY KEY, Comment varchar(500) NULL, Type int NOT NULL DEFAULT 0);
CREATE TABLE DM_Operator (Code varchar(100) NOT NULL PRIMARY KEY, Comment varchar(500) NULL, Type int NOT NULL DEFAULT 0);
CREATE TABLE DM_Policy (KeyId varchar(100) NOT NULL PRIMARY KEY, Code varchar(100) NULL, ClassType varchar(500) NULL, Module int NOT NULL DEFAULT 0);
CREATE TABLE DM_PolicySetting (KeyId varchar(100) NOT NULL PRIMARY KEY, Code varchar(100) NULL, ClassName varchar(500) NULL, PropertyName varchar(200) NULL, PropertyValue text NULL);
CREATE TABLE DM_LockContainer (KeyId varchar(100) NOT NULL PRIMARY KEY, LockKey varchar(500) NULL, Type int NOT NULL DEFAULT 0, LockTime datetime(3) NOT NULL, UNIQUE KEY UK_LockContainer (LockKey, Type));
CREATE TABLE DM_PlanLogType (ID varchar(100) NOT NULL PRIMARY KEY, PlanCode varchar(100) NOT NULL, LogType int NOT NULL, IsWrite tinyint(1) NOT NULL);
CREATE TABLE DM_SqlProvider (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL, `Sql` text NULL, TableName varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_SqlProviderField (SubKey varchar(100) NOT NULL PRIMARY KEY, ParentCode varchar(100) NULL, FieldName varchar(200) NULL, Comment varchar(500) NULL, DataType varchar(100) NULL, Length int NOT NULL DEFAULT 0, CanNull tinyint(1) NOT NULL DEFAULT 0, IsPrimaryKey tinyint(1) NOT NULL DEFAULT 0, IsAuto tinyint(1) NOT NULL DEFAULT 0);
CREATE TABLE DM_MultSqlProvider (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL);
CREATE TABLE DM_MultSqlProviderPack (PackId varchar(100) NOT NULL PRIMARY KEY, Code varchar(100) NULL, `Sql` text NULL);
CREATE TABLE DM_MultSqlProviderTable (KeyId varchar(100) NOT NULL PRIMARY KEY, PackId varchar(100) NULL, Sequence int NOT NULL DEFAULT 0, TableName varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_SqlOperator (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL, MappingTable varchar(200) NULL, TableName varchar(200) NULL, MappingKey varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_SqlTableMapping (KeyId varchar(100) NOT NULL PRIMARY KEY, OperatorCode varchar(100) NULL, MappingTable varchar(200) NULL, TableName varchar(200) NULL, MappingKey varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_SqlFieldMapping (KeyId varchar(100) NOT NULL PRIMARY KEY, ParentCode varchar(100) NULL, FieldName varchar(200) NULL, MappingField varchar(200) NULL, Comment varchar(500) NULL, DataType varchar(100) NULL, Length int NOT NULL DEFAULT 0, CanNull tinyint(1) NOT NULL DEFAULT 0, IsAuto tinyint(1) NOT NULL DEFAULT 0, HasDefault tinyint(1) NOT NULL DEFAULT 0, DefaultValue varchar(500) NULL);
CREATE TABLE DM_MultSqlOperator (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL, PrimaryTable varchar(200) NULL, PrimaryField varchar(200) NULL);
CREATE TABLE DM_RalationDetail (KeyId varchar(100) NOT NULL PRIMARY KEY, OperatorCode varchar(100) NULL, TableName varchar(200) NULL, ForeignKey varchar(200) NULL);
CREATE TABLE DM_SqlCommpensate (KeyId varchar(100) NOT NULL PRIMARY KEY, OperatorCode varchar(100) NULL, RunId varchar(100) NULL, `Sql` text NULL, TableName varchar(200) NULL, `Xml` mediumtext NULL, XmlSchema mediumtext NULL, ParentId varchar(100) NULL);
CREATE TABLE DM_SqlCommpensateBackup (KeyId varchar(100) NOT NULL PRIMARY KEY, OperatorCode varchar(100) NULL, RunId varchar(100) NULL, `Sql` text NULL, TableName varchar(200) NULL, `Xml` mediumtext NULL, XmlSchema mediumtext NULL, ParentId varchar(100) NULL, HandledTime datetime(3) NOT NULL);
CREATE TABLE DM_OracleProvider (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL, `Sql` text NULL, TableName varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_OracleProviderField (SubKey varchar(100) NOT NULL PRIMARY KEY, ParentCode varchar(100) NULL, FieldName varchar(200) NULL, Comment varchar(500) NULL, DataType varchar(100) NULL, Length int NOT NULL DEFAULT 0, CanNull tinyint(1) NOT NULL DEFAULT 0, IsPrimaryKey tinyint(1) NOT NULL DEFAULT 0);
CREATE TABLE DM_MultOracleProvider (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL);
CREATE TABLE DM_MultOracleProviderPack (PackId varchar(100) NOT NULL PRIMARY KEY, Code varchar(100) NULL, `Sql` text NULL);
CREATE TABLE DM_MultOracleProviderTable (KeyId varchar(100) NOT NULL PRIMARY KEY, PackId varchar(100) NULL, Sequence int NOT NULL DEFAULT 0, TableName varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_OracleOperator (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL, MappingTable varchar(200) NULL, TableName varchar(200) NULL, MappingKey varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_OracleTableMapping (KeyId varchar(100) NOT NULL PRIMARY KEY, OperatorCode varchar(100) NULL, MappingTable varchar(200) NULL, TableName varchar(200) NULL, MappingKey varchar(200) NULL, TableContent varchar(500) NULL);
CREATE TABLE DM_OracleFieldMapping (KeyId varchar(100) NOT NULL PRIMARY KEY, ParentCode varchar(100) NULL, FieldName varchar(200) NULL, MappingField varchar(200) NULL, Comment varchar(500) NULL, DataType varchar(100) NULL, Length int NOT NULL DEFAULT 0, CanNull tinyint(1) NOT NULL DEFAULT 0, IsAuto tinyint(1) NOT NULL DEFAULT 0, HasDefault tinyint(1) NOT NULL DEFAULT 0, DefaultValue varchar(500) NULL);
CREATE TABLE DM_MultOracleOperator (Code varchar(100) NOT NULL PRIMARY KEY, DbKey varchar(200) NULL, PrimaryTable varchar(200) NULL, PrimaryField varchar(200) NULL);
CREATE TABLE DM_OracleCommpensate (KeyId varchar(100) NOT NULL PRIMARY KEY, OperatorCode varchar(100) NULL, RunId varchar(100) NULL, `Sql` text NULL, TableName varchar(200) NULL, `Xml` mediumtext NULL, XmlSchema mediumtext NULL);
CREATE TABLE DM_LogPlan (RunId varchar(100) NOT NULL PRIMARY KEY, PlanCode varchar(100) NULL, BeginTime datetime(3) NOT NULL, EndTime datetime(3) NULL);
CREATE TABLE DM_LogPlanSub (KeyId varchar(100) NOT NULL PRIMARY KEY, RunId varchar(100) NULL, MappingCode varchar(100) NULL, Status int NOT NULL DEFAULT 0, Direction varchar(1000) NULL, OpTime datetime(3) NULL);
CREATE TABLE DM_LogMessage (KeyId varchar(100) NOT NULL PRIMARY KEY, RunId varchar(100) NULL, Message text NULL, OpTime datetime(3) NOT NULL);

USE datamigration;
CREATE TABLE DM_MigrationPlan (MigrPlanCode varchar(100) NOT NULL PRIMARY KEY, Comment varchar(500) NULL, CDateTime datetime(3) NOT NULL);
CREATE TABLE DM_MigrationMapping (MigrPlanCode varchar(100) NOT NULL, MigrObjCode varchar(100) NOT NULL, PRIMARY KEY (MigrPlanCode, MigrObjCode));
CREATE TABLE DM_MigrationObject (MigrObjCode varchar(100) NOT NULL PRIMARY KEY, IsOnlyNew tinyint(1) NOT NULL DEFAULT 0, ProviderId varchar(100) NULL, ReceiverId varchar(100) NULL);
CREATE TABLE DM_Locker (MigrationCode varchar(100) NOT NULL PRIMARY KEY, LockTime datetime(3) NOT NULL);
CREATE TABLE DM_DataBaseProvider (Id varchar(100) NOT NULL PRIMARY KEY, ProviderType varchar(500) NULL, DBAreaID varchar(100) NULL, DBKey varchar(200) NULL, RelationId varchar(100) NULL);
CREATE TABLE DM_DataBaseReceiver (Id varchar(100) NOT NULL PRIMARY KEY, ReceiverType varchar(500) NULL, DBAreaID varchar(100) NULL, DBKey varchar(200) NULL);
CREATE TABLE DM_TablesRelation (Id varchar(100) NOT NULL PRIMARY KEY, MainTableName varchar(200) NULL, RelationPrimaryKey varchar(200) NULL);
CREATE TABLE DM_AssistantTable (Id varchar(100) NOT NULL PRIMARY KEY, RelationId varchar(100) NULL, TableName varchar(200) NULL, ForeignKey varchar(200) NULL);
CREATE TABLE DM_DataBaseTable (Id varchar(100) NOT NULL PRIMARY KEY, EndPointId varchar(100) NULL, Name varchar(200) NULL);
CREATE TABLE DM_Field (Id varchar(100) NOT NULL PRIMARY KEY, TableId varchar(100) NULL, FieldName varchar(200) NULL, DataType varchar(100) NULL, CanNull tinyint(1) NOT NULL DEFAULT 0, IsPrimaryKey tinyint(1) NOT NULL DEFAULT 0, IsAutoIncr tinyint(1) NOT NULL DEFAULT 0);
CREATE TABLE DM_TableMapping (Id varchar(100) NOT NULL PRIMARY KEY, MigrObjCode varchar(100) NULL, ProviderTable varchar(200) NULL, ReceiverTable varchar(200) NULL);
CREATE TABLE DM_FieldMapping (Id varchar(100) NOT NULL PRIMARY KEY, TableMappingId varchar(100) NULL, ProviderField varchar(200) NULL, ReceiverField varchar(200) NULL, HasDefault tinyint(1) NOT NULL DEFAULT 0, DefaultValue varchar(500) NULL, IsReceiverEncrypt tinyint(1) NOT NULL DEFAULT 0);
CREATE TABLE DM_SqlScriptPolicy (Id varchar(100) NOT NULL PRIMARY KEY, MigrObjCode varchar(100) NULL, Point int NOT NULL DEFAULT 0, State int NOT NULL DEFAULT 0, Script text NULL);
CREATE TABLE DM_Log (Id varchar(100) NOT NULL PRIMARY KEY, MigrObjCode varchar(100) NULL, MigrPlanCode varchar(100) NULL, LogType int NOT NULL DEFAULT 0, Message text NULL, LogTime datetime(3) NOT NULL);

-- 供应端的变更记录：每次增删改一行（由供应库的触发器写入），VERSION 递增；STATUS 0 新增 1 修改 2 删除
USE dm_source;
CREATE TABLE XT_ChangeRecord (VERSION bigint NOT NULL AUTO_INCREMENT PRIMARY KEY, TABLENAME varchar(200) NOT NULL, KEYVALUE varchar(200) NOT NULL, STATUS int NOT NULL);

-- 接收端的版本记录：每个迁移项一行，记下已接收到的供应端版本
USE dm_target;
CREATE TABLE XT_VersionRecord (KEYVALUE varchar(100) NOT NULL PRIMARY KEY, SOURCE varchar(100) NULL, VERSION bigint NULL, VERSIONTIME datetime NULL, LOCKED int NOT NULL DEFAULT 0, LOCKTIME datetime NULL);
