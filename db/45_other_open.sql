-- 新库打开系统维护、辅助功能各界面并开始其工作所需的字典行（只在缺少时插入）：
-- 账号管理新增员工须选科室（FrmStaffMaintainViewModel.IsCheckMessage：DepartmentID 不能为 0），科室表无维护界面；
-- 每日开支须选类别、消毒记录须选消毒类型和消毒方式（CheckValidate），这些表无维护界面，下拉框显示其名称（Name）；
-- 工资管理按工资项目（BSWageDetailType）为每个员工建当月工资，收入项、扣除项各一
USE alnedor;
INSERT INTO BsDepartment (ID, LocationID, Name, OrderBy)
SELECT 1, 1, '全科', 1 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BsDepartment);
INSERT INTO BsExpensesType (ID, Name, IsActive)
SELECT ID, Name, 1 FROM (
  SELECT 1 AS ID, '办公用品' AS Name UNION ALL
  SELECT 2, '水电费' UNION ALL
  SELECT 3, '其他'
) s WHERE NOT EXISTS (SELECT 1 FROM BsExpensesType);
INSERT INTO BsDisinfectType (ID, Name, IsActive)
SELECT ID, Name, 1 FROM (
  SELECT 1 AS ID, '空气消毒' AS Name UNION ALL
  SELECT 2, '物体表面消毒' UNION ALL
  SELECT 3, '器械消毒'
) s WHERE NOT EXISTS (SELECT 1 FROM BsDisinfectType);
INSERT INTO BsDisinfectMethod (ID, Name, IsActive)
SELECT ID, Name, 1 FROM (
  SELECT 1 AS ID, '紫外线照射' AS Name UNION ALL
  SELECT 2, '消毒液擦拭' UNION ALL
  SELECT 3, '高压蒸汽灭菌'
) s WHERE NOT EXISTS (SELECT 1 FROM BsDisinfectMethod);
INSERT INTO BSWageDetailType (ID, Name, IsDeduct, IsActive)
SELECT 1, '基本工资', 0, 1 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BSWageDetailType)
UNION ALL
SELECT 2, '扣款', 1, 1 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BSWageDetailType);
