-- 最简起始数据：一个诊所、一个角色、一个可登录的管理员（工号 admin，密码 123456；
-- 密码存 Security.MD5_Encrypt 的结果：UTF-8 的 MD5，32 位大写十六进制）
USE alnedor;
INSERT INTO BsHospital (ID, Name) VALUES (1, '诊所')
  ON DUPLICATE KEY UPDATE Name = VALUES(Name);
INSERT INTO BsLocation (ID, Code, Name, IsActive, OrderBy) VALUES (1, '01', '诊所', 1, 1)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name);
INSERT INTO GblRole (ID, Code, Name, IsActive, OrderBy) VALUES (1, '01', '管理员', 1, 1)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name);
INSERT INTO BsUser (ID, Code, Name, Password, IsActive, IsRecipe, LocationId, LocationIDs, LocationNames, RoleId, IsUserInputCode, IsUserInputName, IsUserInputPY)
  VALUES (1, 'admin', '管理员', 'E10ADC3949BA59ABBE56E057F20F883E', 1, 1, 1, '1', '诊所', 1, 1, 1, 1)
  ON DUPLICATE KEY UPDATE Password = VALUES(Password), IsActive = 1;
INSERT INTO BsUserLocation (ID, OperId, LocationId) VALUES (1, 1, 1)
  ON DUPLICATE KEY UPDATE LocationId = VALUES(LocationId);
INSERT INTO BsUserRole (ID, OperId, RoleId) VALUES (1, 1, 1)
  ON DUPLICATE KEY UPDATE RoleId = VALUES(RoleId);
