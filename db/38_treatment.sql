-- 门诊就诊（一级模块 1，门诊首页 TreatmentIndex 列出其下界面）：诊疗界面中没有入口的界面在此补上，管理员角色拥有这些模块。
-- 会诊建议由门诊医生部分（043）的 FrmConsultations 提供（046 的同名界面不编入）。
USE alnedor;
UPDATE GblModule SET EntityName = 'AlneDor.Client.OuPatient.FrmConsultations' WHERE ID IN (104, 136);
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (620, 'B620', '知情同意', 1, 'AlneDor.Client.Treatment.FrmConsent', 620),
  (621, 'B621', '门诊诊疗(VeldaLix)', 1, 'AlneDor.Client.Treatment.FrmVeldaLixTreatment', 621),
  (622, 'B622', '门诊诊疗(TorriNix)', 1, 'AlneDor.Client.Treatment.FrmTorriNixTreatment', 622),
  (623, 'B623', '门诊诊疗(Quametor)', 1, 'AlneDor.Client.Treatment.FrmQuametorTreatment', 623),
  (624, 'B624', '排队叫号', 1, 'AlneDor.Client.Treatment.FrmQueueSystemY', 624),
  (625, 'B625', '检验标本', 1, 'AlneDor.Client.Treatment.FrmTheSpecimen', 625),
  (626, 'B626', 'QC质控', 1, 'AlneDor.Client.Treatment.FrmQualityControl', 626),
  (627, 'B627', '电子病历', 1, 'AlneDor.Client.Treatment.FrmElectRecords', 627)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID BETWEEN 620 AND 627
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
-- 科室分检的结果录入（FrmInputResult）按“门诊就诊/科室分检/批准维护/维护”判断权限
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (1065, 'C1065', '批准维护/维护', 106, '', 2)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, 1065 FROM DUAL
   WHERE NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = 1065);
-- 知情同意（FrmConsent）以上级编号为 0 的模板为类别（双击类别打开其下的模板），没有新增类别的界面，起始数据给两个类别
INSERT INTO EmrTemplate (FileName, ParentId, IsActive)
SELECT f, 0, 1 FROM (
  SELECT '治疗知情同意书' AS f UNION ALL
  SELECT '手术知情同意书'
) s WHERE NOT EXISTS (SELECT 1 FROM EmrTemplate t WHERE t.ParentId = 0 AND t.FileName = s.f);
