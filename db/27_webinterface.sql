-- 网络接口服务（060 ClinicService、DiagnosticService，经 022 的网络服务调用）的起始数据。
-- 这些服务的查询都由 LINQ 完成，不用存储过程。
USE alnedor;

-- 诊所管理员角色：诊所入驻申请（ClinicService.AddClinicRequest）给新诊所的管理员账号此角色（按名称查找）；
-- ID 为 2（EnumRole.ClinicAdmin，账号管理按此 ID 认诊所管理员；ID 1 是 30_seed 的管理员）
INSERT INTO GblRole (ID, Code, Name, IsActive, OrderBy)
  SELECT 2, 'ZHENSUOAdmin', '诊所管理员', 1, 2
   WHERE NOT EXISTS (SELECT 1 FROM GblRole WHERE Name = '诊所管理员');
