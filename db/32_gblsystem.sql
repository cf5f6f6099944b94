-- 数据分析菜单（GblAnalysisSetting，诊所 1）：每个一级菜单运行 22_gblsystem.sql 中的一个过程，
-- 报表文件名为 FileName；查询参数（GblAnalysisQuerySetting）：ParameterType 0 传给过程，1 传给报表
USE alnedor;
INSERT INTO GblAnalysisSetting (ID, Name, ParentID, ProcName, FileName, LocationID, IsActive) VALUES
  (1, '收费统计', 0, 'uspChargeStatistics', 'ChargeStatistics', 1, 1),
  (2, '收费汇总', 0, 'uspChargeSummary', 'ChargeSummary', 1, 1),
  (3, '病人类别统计', 0, 'uspPatCategory', 'PatCategory', 1, 1),
  (4, '新老病人统计', 0, 'uspCNewReturnPat', 'CNewReturnPat', 1, 1)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ProcName = VALUES(ProcName), FileName = VALUES(FileName);
INSERT INTO GblAnalysisQuerySetting (ID, SettingID, ParmName, ParameterType) VALUES
  (1, 1, 'BeginTime', 0), (2, 1, 'EndTime', 0), (3, 1, 'LocationId', 0), (4, 1, 'LocationName', 1),
  (5, 2, 'BeginTime', 0), (6, 2, 'EndTime', 0), (7, 2, 'LocationId', 0), (8, 2, 'LocationName', 1),
  (9, 3, 'BeginTime', 0), (10, 3, 'EndTime', 0), (11, 3, 'LocationId', 0), (12, 3, 'LocationName', 1),
  (13, 4, 'BeginTime', 0), (14, 4, 'EndTime', 0), (15, 4, 'LocationId', 0), (16, 4, 'LocationName', 1)
  ON DUPLICATE KEY UPDATE SettingID = VALUES(SettingID), ParmName = VALUES(ParmName), ParameterType = VALUES(ParameterType);
