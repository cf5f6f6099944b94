-- 门诊医生（043）：主窗口与门诊首页按 EntityName 创建界面（RoleModuleTreeHelper 按类全名或简名查找）。
-- 31_login.sql 中门诊医生界面的类名改为程序中的类名；没有其他入口的门诊医生界面挂在“门诊就诊”（一级模块 1）下，管理员角色拥有这些模块。
USE alnedor;
-- inspection.xaml 的类名为 Inspection
UPDATE GblModule SET EntityName = 'AlneDor.Client.OuPatient.Inspection' WHERE ID = 106;
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (431, 'B431', '体检工作首页', 1, 'AlneDor.Client.OuPatient.PEindex', 431),
  (432, 'B432', '患者队列', 1, 'AlneDor.Client.OuPatient.FrmAdviser', 432),
  (433, 'B433', '诊室', 1, 'AlneDor.Client.OuPatient.FrmClinic', 433),
  (434, 'B434', '护士预约日历', 1, 'AlneDor.Client.OuPatient.FrmAppointmentCalendarForNurse', 434),
  (435, 'B435', '简易挂号', 1, 'AlneDor.Client.OuPatient.FrmSimplifiedRegPatient', 435),
  (436, 'B436', '体检项目查询', 1, 'AlneDor.Client.OuPatient.FrmTjItemsQuery', 436),
  (437, 'B437', '健康检查', 1, 'AlneDor.Client.OuPatient.HealthCheck', 437),
  (438, 'B438', '标本提醒', 1, 'AlneDor.Client.OuPatient.SampleAlert', 438),
  (439, 'B439', '理疗执行', 1, 'AlneDor.Client.OuPatient.PhysiotherapyExe', 439),
  (440, 'B440', '患者收费', 1, 'AlneDor.Client.OuPatient.PatientCharge', 440),
  (441, 'B441', '会员管理', 1, 'AlneDor.Client.OuPatient.MemberManagement', 441),
  (442, 'B442', '我的预约', 1, 'AlneDor.Client.OuPatient.Myabout', 442),
  (443, 'B443', '视频课程', 1, 'AlneDor.Client.OuPatient.RemoteTrainManager', 443),
  (444, 'B444', '报告单', 1, 'AlneDor.Client.OuPatient.ReportCard', 444),
  (445, 'B445', '周排班', 1, 'AlneDor.Client.OuPatient.Weekscheduling', 445),
  (446, 'B446', '随访记录', 1, 'AlneDor.Client.OuPatient.FollowRecords', 446),
  (447, 'B447', '饮食登记', 1, 'AlneDor.Client.OuPatient.FrmFoodDeng', 447),
  (448, 'B448', '健康教育登记', 1, 'AlneDor.Client.OuPatient.FrmHmDeng', 448),
  (449, 'B449', '门诊模块', 1, 'AlneDor.Client.OuPatient.DcindexLayoutContent', 449),
  (450, 'B450', '收费信息(门诊医生)', 1, 'AlneDor.Client.OuPatient.FrmChargeInfo', 450),
  (451, 'B451', '预约日历', 1, 'AlneDor.Client.OuPatient.FrmAppointmentCalendar', 451),
  (452, 'B452', '患者登记', 1, 'AlneDor.Client.OuPatient.FrmRegPatient', 452),
  (453, 'B453', '患者建档', 1, 'AlneDor.Client.OuPatient.Register', 453),
  (454, 'B454', '文件上传', 1, 'AlneDor.Client.OuPatient.FileUploading', 454),
  -- 只有布局、没有其他入口的门诊面板：放进门诊首页的内容区，“返回”把它从内容区移走
  (458, 'B458', '西药', 1, 'AlneDor.Client.OuPatient.Western', 458),
  (459, 'B459', '中药', 1, 'AlneDor.Client.OuPatient.Chinesemdc', 459),
  (460, 'B460', '诊断', 1, 'AlneDor.Client.OuPatient.Diagnosis', 460),
  (461, 'B461', '既往史详情', 1, 'AlneDor.Client.OuPatient.BeforeHistory.HistoryDetail', 461),
  (462, 'B462', '西药组套', 1, 'AlneDor.Client.OuPatient.WesternSelectPackage', 462),
  (463, 'B463', '西药分类查询', 1, 'AlneDor.Client.OuPatient.WesternSortSearch', 463),
  (464, 'B464', '收费信息功能指导', 1, 'AlneDor.Client.OuPatient.FrmSimplifiedChargeInfo_shade', 464),
  (467, 'B467', '简易挂号功能指导', 1, 'AlneDor.Client.OuPatient.FrmSimplifiedRegPatient_shade', 467),
  (468, 'B468', '患者全息视图', 1, 'AlneDor.Client.OuPatient.FrmPatientAllInfo', 468),
  -- 门诊工作首页（Dcindex）与 TreatmentIndex 一样显示“门诊就诊”的模块，作为主窗口的一级模块；
  -- 窗口类的模块只能由主窗口打开（主窗口单独显示窗口，门诊首页只放界面元素）
  (430, 'A430', '门诊工作首页', 0, 'AlneDor.Client.OuPatient.Dcindex', 430),
  (455, 'A455', '排队叫号', 0, 'AlneDor.Client.OuPatient.FrmQueueSystem', 455),
  (456, 'A456', '待收费提醒', 0, 'AlneDor.Client.OuPatient.FrmWaitingChargeRemindShow', 456),
  (457, 'A457', '当前发票号', 0, 'AlneDor.Client.OuPatient.FrmInvoice', 457),
  (465, 'A465', '添加既往病史', 0, 'AlneDor.Client.OuPatient.FrmAddDisease', 465),
  (466, 'A466', '云端', 0, 'clound.general', 466)
  ON DUPLICATE KEY UPDATE Code = VALUES(Code), Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID BETWEEN 430 AND 468
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
-- 门诊首页（TreatmentIndex）的“客人详情”按启用的菜单的 Code（门诊医生程序集中的窗口类名）打开患者的全部信息；
-- 其他版本的窗口留作可切换的菜单（不启用）。
INSERT INTO GblSystemMenu (Code, IsActive, Name)
  SELECT t.Code, t.IsActive, '客人详情' FROM (
    SELECT 'FrmPatientAllInfo_2' AS Code, 1 AS IsActive
    UNION ALL SELECT 'FrmPatientAllInfo_VeldaLix', 0
    UNION ALL SELECT 'FrmPatientAllInfo_TorriNix', 0
    UNION ALL SELECT 'FrmPatientAllInfo_GalveTra', 0) t
   WHERE NOT EXISTS (SELECT 1 FROM GblSystemMenu m WHERE m.Name = '客人详情' AND m.Code = t.Code);
