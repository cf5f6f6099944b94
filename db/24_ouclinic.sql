-- 门诊诊疗（IOuClinicDiagnosisService、IServicesOuPatient、IOuPatientBusiness）用到的表。
-- 这些服务的查询都由 LINQ 完成，不用存储过程或视图；服务代码中也没有 Oracle 的 begin ... (v_x => :v_x, cv_1 => :cv_1) 调用块。
-- 下面三张表的实体不在 AlneDor.Model 中（健康管理登记在 053，健康顾问预约在 052），db/SchemaGen 不生成它们，故在此建表；
-- 列与实体的属性相同，ID 为自增主键。
USE alnedor;

-- 健康管理：生活作息登记（HmDeng，每个病人一份）
CREATE TABLE IF NOT EXISTS `HmDeng` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdviserId` int NOT NULL DEFAULT 0,
  `LastOperDate` datetime NULL,
  `MotionTime` datetime NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperName` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `SleepTime` datetime NULL,
  PRIMARY KEY (`ID`)
);

-- 健康管理：饮食登记（HmFoodDeng，每个病人一份）
CREATE TABLE IF NOT EXISTS `HmFoodDeng` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdviserId` int NOT NULL DEFAULT 0,
  `LastOperDate` datetime NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperName` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);

-- 健康顾问预约（OuHealthCounselor）
CREATE TABLE IF NOT EXISTS `OuHealthCounselor` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AboutEndTime` datetime NULL,
  `AboutStartTime` datetime NULL,
  `AboutTime` datetime NULL,
  `AdviserId` int NOT NULL DEFAULT 0,
  `CardNo` mediumtext NULL,
  `Content` mediumtext NULL,
  `LocationId` int NOT NULL DEFAULT 0,
  `Operator` mediumtext NULL,
  `OperatorId` int NOT NULL DEFAULT 0,
  `OperionTime` datetime NULL,
  PRIMARY KEY (`ID`)
);
