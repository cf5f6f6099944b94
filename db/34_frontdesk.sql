-- 前台咨询（一级模块 2）：主窗口按 EntityName 创建界面（RoleModuleTreeHelper 按类全名或简名查找）。
-- 31_login.sql 中前台界面的类名改为程序中的类名；未在其中的前台界面在此补上，管理员角色拥有这些模块。
USE alnedor;
-- recipeexecute.xaml 的类名为 RecipeExecute
UPDATE GblModule SET EntityName = 'AlneDor.Client.FrontDesk.RecipeExecute' WHERE ID IN (101, 135);
-- 门诊排班的主界面为 Scheduling（前台首页按简名 "Scheduling" 判断是否启用排班）
UPDATE GblModule SET EntityName = 'Scheduling' WHERE ID = 112;
-- 回访管理为 Reciprocalmg（客户服务表从其中打开，需传入挂号ID）
UPDATE GblModule SET EntityName = 'AlneDor.Client.FrontDesk.Reciprocalmg' WHERE ID = 113;
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (200, 'B200', '欠款管理', 2, 'AlneDor.Client.FrontDesk.FrmVeldaLixArrearageManagement', 200),
  (201, 'B201', '简易流水线', 2, 'AlneDor.Client.FrontDesk.SimplifedStreamLineIndex', 201),
  (202, 'B202', '客人查询', 2, 'AlneDor.Client.FrontDesk.FrmPatientQuery', 202),
  (203, 'B203', '发票打印提醒', 2, 'AlneDor.Client.FrontDesk.FrmPrintInvoices', 203),
  (204, 'B204', '既往病历', 2, 'AlneDor.Client.FrontDesk.FrmBeforeHistory_VeldaLix', 204),
  (205, 'B205', '既往病历(TorriNix)', 2, 'AlneDor.Client.FrontDesk.FrmBeforeHistory_TorriNix', 205),
  (206, 'B206', '回访管理(VeldaLix)', 2, 'AlneDor.Client.FrontDesk.Reciprocalmg_VeldaLix', 206),
  (207, 'B207', '回访管理(TorriNix)', 2, 'AlneDor.Client.FrontDesk.Reciprocalmg_TorriNix', 207),
  (208, 'B208', '回访管理(GalveTra)', 2, 'AlneDor.Client.FrontDesk.Reciprocalmg_GalveTra', 208)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID BETWEEN 200 AND 208
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
-- 卡号与发票号的生成规则（卡号设置按 SequenceName '11' 与科室、发票号设置按 '14' 读取并修改）：
-- 默认为年月日+4位流水号，按月重置
INSERT INTO SysSequenceConfig (ID, SequenceName, LocationId, CurrentValue, ResetType, SequenceLen, DateFormat) VALUES
  (1, '11', 1, 0, 2, 4, 'YYMMDD'),
  (2, '14', 0, 0, 2, 4, 'YYMMDD')
  ON DUPLICATE KEY UPDATE SequenceName = VALUES(SequenceName), LocationId = VALUES(LocationId);
-- 系统参数：启用排班（前台的排班界面、预约与排队按医生排班）；预约日程的起止时间与时间刻度（分钟），
-- 预约界面按它们画日程（须能解析）
INSERT INTO GblSetting (KeyNum, SetValue, DescRIBTION)
SELECT k, v, d FROM (
  SELECT 'IsEnableSchedule' AS k, '1' AS v, '是否启用排班' AS d UNION ALL
  SELECT 'SchedulerBeginTime', '08:00', '预约开始时间' UNION ALL
  SELECT 'SchedulerEndTime', '18:00', '预约结束时间' UNION ALL
  SELECT 'SchedulerMinScale', '15', '预约时间刻度（分钟）'
) s WHERE NOT EXISTS (SELECT 1 FROM GblSetting g WHERE g.KeyNum = s.k);
-- 药房发药（110）打开发药界面；它原先指向的执行单界面 FrmExecute（视图模型按“前台咨询/护士执行单”的权限打开与执行）
-- 由护士执行单（116）打开（pit 是另一界面，视图模型为空）
UPDATE GblModule SET EntityName = 'AlneDor.Client.FrontDesk.DistributeMedicine' WHERE ID = 110;
UPDATE GblModule SET EntityName = 'AlneDor.Client.FrontDesk.FrmExecute' WHERE ID = 116;
