-- 前台各界面在新库上打开并开始工作所需的基础数据（没有维护界面的字典），已有时不重复插入。
USE alnedor;

-- 挂号班次：门诊排班选班次（班次不能为空），预约按当前时刻的班次取出诊医生（Utils.GetTimeSpanID 按名称“上午”“下午”“晚”对应）
INSERT INTO BsRegTimeSpan (Name, IsActive)
SELECT n, 1 FROM (
  SELECT '上午' AS n UNION ALL
  SELECT '下午' UNION ALL
  SELECT '晚上'
) s WHERE NOT EXISTS (SELECT 1 FROM BsRegTimeSpan t WHERE t.Name = s.n);

-- 班次的时段：排班的限号数按班次的时段分摊为号源明细（无时段时明细为空，保存时总数不符被拒）；每个班次一个时段
INSERT INTO BsRegSpanSub (TimeSpanId, IsActive)
SELECT t.ID, 1 FROM BsRegTimeSpan t
 WHERE t.Name IN ('上午', '下午', '晚上')
   AND NOT EXISTS (SELECT 1 FROM BsRegSpanSub s WHERE s.TimeSpanId = t.ID);

-- 证件类型：居民健康档案新建客人的证件类型为 1，按其代码 "01"（身份证）校验身份证号
INSERT INTO BsCertificate (ID, Code, IsActive, OrderBy)
SELECT 1, '01', 1, 1 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BsCertificate c WHERE c.ID = 1);

-- 民族：病历编辑器按病人的民族取名称（客户服务表、专科病历），新建病人的民族为 1
INSERT INTO BsNation (ID, Name, IsActive)
SELECT 1, '汉族', 1 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BsNation n WHERE n.ID = 1);

-- 医生级别：门诊排班的咨询师列表取代码为 "3" 的级别下标为咨询师的医生（账号管理、我的博客选择级别）
INSERT INTO BsDocLevel (ID, Code, IsActive, OrderBy)
SELECT 3, '3', 1, 3 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BsDocLevel l WHERE l.Code = '3');

-- 收据模板：打印模板设置列出类别 1（收据模板）的模板供选择，文件名为该界面给出默认纸张设置的报表名
INSERT INTO BsReportTemplate (Name, FileName, TemplateType, IsActive)
SELECT n, f, 1, 1 FROM (
  SELECT '收据 58×140' AS n, 'CashierNew58x140' AS f UNION ALL
  SELECT '收据 75×105', 'CashierNew75x105' UNION ALL
  SELECT '收据 80×120', 'CashierNew80x120' UNION ALL
  SELECT '收据 120×93', 'CashierNew120x93' UNION ALL
  SELECT '收据（全部）120×93', 'CashierNewAll120x93' UNION ALL
  SELECT '收据 120×150', 'CashierNew120x150' UNION ALL
  SELECT '收据 130×100', 'CashierNew130x100' UNION ALL
  SELECT '收据 132×190', 'CashierNew132x190' UNION ALL
  SELECT '收据 155×87', 'CashierNew155x87' UNION ALL
  SELECT '收据 155×93', 'CashierNew155x93' UNION ALL
  SELECT '收据 186×102', 'CashierNew186x102' UNION ALL
  SELECT '收据 200×130', 'CashierNew200x130' UNION ALL
  SELECT '收据 210×85', 'CashierNew210x85' UNION ALL
  SELECT '收据 241×93', 'CashierNew241x93' UNION ALL
  SELECT '收据 241×120', 'CashierNew241x120' UNION ALL
  SELECT '收据 241×139', 'CashierNew241x139'
) s WHERE NOT EXISTS (SELECT 1 FROM BsReportTemplate r WHERE r.FileName = s.f);

-- 废物处理模板：医疗废物登记的“模板”按钮打开的打印模板设置列出类别 2（废物处理模板）的模板，所选存为 WasteReportFileName
INSERT INTO BsReportTemplate (Name, FileName, TemplateType, IsActive)
SELECT n, f, 2, 1 FROM (
  SELECT '医疗废物空白表' AS n, 'ClinicalWasteBlank' AS f UNION ALL
  SELECT '医疗废物空白表（特殊单位）', 'ClinicalWasteBlank1'
) s WHERE NOT EXISTS (SELECT 1 FROM BsReportTemplate r WHERE r.FileName = s.f);
