-- 系统维护（一级模块 5）中其余的界面：主窗口的系统维护页按 EntityName 打开（窗口以对话框打开），
-- 管理员角色拥有这些模块
USE alnedor;
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (580, 'B70', '会诊模板', 5, 'AlneDor.Client.SystemMaintenance.ConsultationTemplat', 70),
  (581, 'B71', '处方模板', 5, 'AlneDor.Client.SystemMaintenance.FrmRecipeTemplate', 71),
  (582, 'B72', '诊所维护', 5, 'AlneDor.Client.SystemMaintenance.FrmLocation', 72),
  (583, 'B73', '院区维护', 5, 'AlneDor.Client.SystemMaintenance.FrmHospitalMaintain', 73),
  (584, 'B74', '医院联合体', 5, 'AlneDor.Client.SystemMaintenance.FrmHospitalUnionManage', 74),
  (585, 'B75', '专家维护', 5, 'AlneDor.Client.SystemMaintenance.FrmSpecialistIndex', 75),
  (586, 'B76', '专家信息', 5, 'AlneDor.Client.SystemMaintenance.FrmSpecialist', 76),
  (587, 'B77', '专家求助', 5, 'AlneDor.Client.SystemMaintenance.FrmAppeal', 77),
  (588, 'B78', '对应医保', 5, 'AlneDor.Client.SystemMaintenance.CorrespondingInsurance', 78),
  (589, 'B79', '问题列表', 5, 'AlneDor.Client.SystemMaintenance.FrmTheproblem', 79),
  (590, 'B80', '系统设置', 5, 'AlneDor.Client.SystemMaintenance.SysSettingMaintain', 80),
  (591, 'B81', '修改密码', 5, 'AlneDor.Client.SystemMaintenance.FrmChangePassword', 81),
  (592, 'B82', '项目字典', 5, 'AlneDor.Client.SystemMaintenance.FrmDictionaryMaintain1', 82),
  (593, 'B83', '体检方案', 5, 'AlneDor.Client.SystemMaintenance.FrmPlanMaintain', 83),
  (594, 'B84', '体检项目包', 5, 'AlneDor.Client.SystemMaintenance.FrmGroupPackage', 84),
  (595, 'B85', '数据备份', 5, 'AlneDor.Client.SystemMaintenance.UcBackupRestore', 85),
  (596, 'B86', '变更日志', 5, 'AlneDor.Client.SystemMaintenance.ChangedLog', 86),
  (597, 'B87', '会诊模板维护', 5, 'AlneDor.Client.OuPatient.FrmConsultationTemplate', 87),
  (598, 'B88', '项目字典(Galvetra)', 5, 'AlneDor.Client.SystemMaintenance.FrmGalvetraDictionary', 88),
  (599, 'B89', '项目字典(VeldaLix)', 5, 'AlneDor.Client.SystemMaintenance.FrmVeldaLixDictionaryMaintain', 89),
  (600, 'B90', '项目字典(TorriNix)', 5, 'AlneDor.Client.SystemMaintenance.FrmTorriNixDictionaryMaintain', 90),
  (601, 'B91', '诊断建议', 5, 'AlneDor.Client.SystemMaintenance.FrmDiagnoseAdvise_GalveTra', 91),
  (602, 'B92', '疾病健康建议', 5, 'AlneDor.Client.SystemMaintenance.FrmDiagnoseAdvise_GalveTra', 92),
  (603, 'B93', '收费项目维护', 5, 'AlneDor.Client.SystemMaintenance.FrmChargeProjectMaintain', 93),
  (604, 'B94', '调整收费价格', 5, 'AlneDor.Client.SystemMaintenance.FrmPriceMaintain', 94),
  (605, 'B95', '病历模板维护', 5, 'AlneDor.Client.SystemMaintenance.FrmRecordSphrase', 95),
  (606, 'B96', '科室设置', 5, 'AlneDor.Client.SystemMaintenance.FrmLocationSetting', 96),
  (607, 'B97', '本机参数设置', 5, 'AlneDor.Client.SystemMaintenance.FrmLocalParSetting', 97),
  (608, 'B98', '体检项目配置', 5, 'AlneDor.ViewModel.SystemMaintenance.FrmTjChannel', 98),
  (609, 'B99', '质控检测项目', 5, 'AlneDor.Client.SystemMaintenance.FrmQCDetection', 99),
  (610, 'B100', '血压计设置', 5, 'AlneDor.Client.SystemMaintenance.FrmBloodPressureMeter', 100),
  (611, 'B101', '皮肤设置', 5, 'AlneDor.Client.SystemMaintenance.FrmSkinAdjustment', 101),
  (612, 'B102', '体检项目接口', 5, 'AlneDor.Client.SystemMaintenance.FrmItemInterface', 102)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID BETWEEN 580 AND 612
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
