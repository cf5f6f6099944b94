-- 门诊医生各界面在新库上打开并开始工作所需的起始数据（只在缺少时插入）。
-- 管理员角色（1）的窗口功能：视图模型按窗口（模块的 MenuId）与功能号查 GblRoleWindowFunction
-- （LoginServices.IsCanAccessFunction），没有时每次打开都提示“你没有权限使用此功能”并把收费明细设为只读：
--   诊室（FrmClinic，MenuId 433）加载病人时查 AccessInvoiceDtl（4）（FrmTreatmentViewModelNew.UserControlLoadedExecute）；
--   收费信息(门诊医生)（FrmChargeInfo，MenuId 450）与门诊就诊的收费信息（FrmChargeInfoNew，MenuId 13）加载时查 Modify（2）
--   （FrmChargeinfoViewModel.UserControlLoadedExecute，两处共用一个视图模型）；
--   门诊诊疗(TorriNix)（MenuId 622）加载病人时查 View（1）；每周总结（MenuId 6842）查 Authority（3），有的列出并审核全部医生的周报
USE alnedor;
INSERT INTO GblRoleWindowFunction (RoleId, MenuId, FunctionId)
SELECT 1, s.m, s.f FROM (
  SELECT 433 AS m, 4 AS f UNION ALL
  SELECT 450, 2 UNION ALL
  SELECT 13, 2 UNION ALL
  SELECT 622, 1 UNION ALL
  SELECT 6842, 3
) s WHERE NOT EXISTS (SELECT 1 FROM GblRoleWindowFunction w WHERE w.RoleId = 1 AND w.MenuId = s.m AND w.FunctionId = s.f);
