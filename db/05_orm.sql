-- ORM 库：配置表（020 ConfigMapping：SCB_CONFIG）与日志表（026 LogMaping：LORVIRA_LOG）
-- 映射中给了列名的用其列名，其余属性按属性名成列
USE ORM;
CREATE TABLE IF NOT EXISTS `SCB_CONFIG` (
  `CONFIGKEY` varchar(200) NOT NULL,
  `GROPNAME` varchar(200) NULL,
  `TYPENAME` varchar(500) NULL,
  `CONFIGDATA` mediumtext NULL,
  `Owner` varchar(200) NULL,
  `ConfigName` varchar(200) NULL,
  PRIMARY KEY (`CONFIGKEY`)
);
CREATE TABLE IF NOT EXISTS `LORVIRA_LOG` (
  `LOG_ID` varchar(100) NOT NULL,
  `HOST` varchar(200) NULL,
  `KEYWORDS` varchar(500) NULL,
  `LOG_LEVEL` varchar(50) NULL,
  `MESSAGE` mediumtext NULL,
  `PROCESS` varchar(200) NULL,
  `LOG_TIME` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `TYPENAME` varchar(500) NULL,
  PRIMARY KEY (`LOG_ID`)
);
