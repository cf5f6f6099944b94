-- 辅助功能（一级模块 4）、数据分析、居家健康的界面：主窗口列出一级模块，一级模块的首页列出其中的界面，
-- 都按 EntityName 创建界面（RoleModuleTreeHelper 按类全名或简名查找）；管理员角色拥有这些模块。
-- 生活服务、转诊取门诊医生首页的当前病人（"DicindexViewModel-最新当前病人"等消息），放在门诊就诊（一级模块 1）中；
-- 订单管理放在健康顾问（一级模块 7，HomeHealthIndex）中。
USE alnedor;
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (640, 'A5', '数据分析', 0, 'AlneDor.Client.DataAnalysis.DataAnalysis', 640),
  (641, 'B641', '考勤记录', 4, 'AlneDor.Client.AssistFunction.FrmAttendanceRecord', 641),
  (642, 'B642', '工资管理', 4, 'AlneDor.Client.AssistFunction.FrmWageManage', 642),
  (643, 'B643', '医疗废物登记', 4, 'AlneDor.Client.AssistFunction.FrmClinicalWasteRecord', 643),
  (644, 'B644', '器械维修', 4, 'AlneDor.Client.AssistFunction.FrmApparatusRepair', 644),
  (645, 'B645', '生活服务', 1, 'AlneDor.Client.HomeHealth.FrmLifeService', 645),
  (646, 'B646', '转诊', 1, 'AlneDor.Client.HomeHealth.FrmTransferTreatment', 646),
  (647, 'B647', '订单管理', 7, 'AlneDor.Client.HomeHealth.FrmOrderManage', 647)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID BETWEEN 640 AND 647
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
