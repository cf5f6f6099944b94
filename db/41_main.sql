-- 主窗口：主窗口按 EntityName 创建一级模块的界面（RoleModuleTreeHelper 按类全名或简名查找）。
-- 医患沟通的界面（049 编入的 050 界面）作为一级模块，管理员角色拥有。
USE alnedor;
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (900, 'A900', '医患沟通', 0, 'AlneDor.MainWindow.DoctorPatientCommunication.DoctorPatientCommunication', 900)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID = 900
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
