-- 客户端代码表（Global.Lst*）的数据字典行（BsDictionary：Code 编码，Code1 名称，DictType 类型），登录时
-- 按类型编码读入（LoginServices.Login → ItemMaster.GetItemContants）；只在缺少时插入。
-- 类型编码：0008 检查类型为首次提交所用；其余首次提交未给出，取其后空闲的编码：
--   0009 体检使用范围、0010 体检适用性别、0011 结果标志类型、0012 附加类型、0013 总检（体检工作量）类型
USE alnedor;

-- 检查类型：门诊治疗界面按其 ID 区分，1 为单项（按体检项目编码取记录），2 为组合（按组合编码取记录），默认取第一项
INSERT INTO BsDictionary (ID, Code, Code1, DictType, IsActive)
SELECT s.i, s.c, s.n, 8, 1 FROM (
  SELECT 1 AS i, '1' AS c, '单项' AS n UNION ALL
  SELECT 2, '2', '组合'
) s WHERE NOT EXISTS (SELECT 1 FROM BsDictionary d WHERE d.ID = s.i);

-- 其余代码表：
--   使用范围：体检套餐的 UseRange 为其 ID，诊疗界面的体检套餐树按它分组；
--   适用性别：体检套餐的 Sex 为其编码，A 不限，M 男，F 女（套餐维护按 A、M、F 比较）；
--   结果标志：诊断建议的 Flag 为其编码，1、2 在录入结果时另记一条疾病；
--   附加类型、总检类型：理疗、体检工作量查询的 SelectedAttachType 为其编码（默认 2），理疗明细 1 只查已附加的，0 只查未附加的，2 不限
INSERT INTO BsDictionary (Code, Code1, DictType, IsActive)
SELECT s.c, s.n, s.t, 1 FROM (
  SELECT '1' AS c, '成人' AS n, 9 AS t UNION ALL
  SELECT '2', '儿童', 9 UNION ALL
  SELECT '3', '老年人', 9 UNION ALL
  SELECT 'A', '不限', 10 UNION ALL
  SELECT 'M', '男', 10 UNION ALL
  SELECT 'F', '女', 10 UNION ALL
  SELECT '0', '正常', 11 UNION ALL
  SELECT '1', '疾病', 11 UNION ALL
  SELECT '2', '异常', 11 UNION ALL
  SELECT '2', '全部', 12 UNION ALL
  SELECT '1', '已附加', 12 UNION ALL
  SELECT '0', '未附加', 12 UNION ALL
  SELECT '2', '全部', 13 UNION ALL
  SELECT '1', '已完成', 13 UNION ALL
  SELECT '0', '未完成', 13
) s WHERE NOT EXISTS (SELECT 1 FROM BsDictionary d WHERE d.DictType = s.t AND d.Code = s.c);
