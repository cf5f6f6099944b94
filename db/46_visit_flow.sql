-- 门诊就诊的主流程（建档、挂号 → 医生开处方 → 收费 → 药房发药）在新库上所需的最少字典行（只在缺少时插入）。
-- 诊疗界面按收费项目的收费类别（BsItem.FeeMzId 为 BsMzFeety 的 ID）分到处方：5521 为西药（进西药处方，收费后生成发药记录），
-- 5400 为中药（进中药处方），21 为治疗（进诊疗项目），5540 为体检（33_oucharge.sql 的编码 3，进检查）；33_oucharge.sql 的类别 1、2 不在其中。收费明细按类别的计价大类（InvItemId，BsInvMzItem）归类，
-- 收费时各计价大类各记一行。开药的默认数量取项目的 Totality，单位取 UnitDiag、UnitDiagId（BsUnit）
USE alnedor;

-- 计价大类
INSERT INTO BsInvMzItem (ID, Name, IsActive, OrderBy)
SELECT s.i, s.n, 1, s.o FROM (
  SELECT 1 AS i, '西药费' AS n, 1 AS o UNION ALL
  SELECT 2, '治疗费', 2 UNION ALL
  SELECT 3, '中药费', 3 UNION ALL
  SELECT 4, '检查费', 4
) s WHERE NOT EXISTS (SELECT 1 FROM BsInvMzItem b WHERE b.ID = s.i);

-- 33_oucharge.sql 的诊疗、理疗记治疗费，体检（检查页）记检查费
UPDATE BsMzFeety SET InvItemId = CASE ID WHEN 5540 THEN 4 ELSE 2 END WHERE ID IN (1, 2, 5540) AND InvItemId = 0;

-- 诊疗界面所按的收费类别
INSERT INTO BsMzFeety (ID, Code, Name, InvItemId, IsActive, OrderBy)
SELECT s.i, s.c, s.n, s.v, 1, s.o FROM (
  SELECT 5521 AS i, '5521' AS c, '西药' AS n, 1 AS v, 4 AS o UNION ALL
  SELECT 5400, '5400', '中药', 3, 6 UNION ALL
  SELECT 21, '21', '治疗', 2, 5
) s WHERE NOT EXISTS (SELECT 1 FROM BsMzFeety f WHERE f.ID = s.i);

-- 单位
INSERT INTO BsUnit (Name, IsActive, OrderBy)
SELECT s.n, 1, s.o FROM (
  SELECT '盒' AS n, 1 AS o UNION ALL
  SELECT '次', 2
) s WHERE NOT EXISTS (SELECT 1 FROM BsUnit u WHERE u.Name = s.n);

-- 一种西药、一个治疗项目（诊所 1 的项目：项目框与库房按登录诊所取项目）
INSERT INTO BsItem (Code, Name, PyCode, WbCode, Spec, FeeMzId, LsRpType, PriceDiag, UnitDiag, UnitDiagId, Totality, Dosage, LocationId, IsActive, OrderBy, ModiOperId, ModiTime)
SELECT s.c, s.n, s.py, '', s.spec, s.fee, s.rp, s.price, s.unit, (SELECT MIN(u.ID) FROM BsUnit u WHERE u.Name = s.unit), 1, 1, 1, 1, s.o, 1, NOW() FROM (
  SELECT 'XY0001' AS c, '阿莫西林胶囊' AS n, 'AMXLJN' AS py, '0.25g×24粒' AS spec, 5521 AS fee, 1 AS rp, 18.5 AS price, '盒' AS unit, 1 AS o UNION ALL
  SELECT 'ZL0001', '针灸', 'ZJ', '', 21, 0, 50, '次', 2
) s WHERE NOT EXISTS (SELECT 1 FROM BsItem b WHERE b.Code = s.c);
