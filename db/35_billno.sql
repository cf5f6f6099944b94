-- 单据号生成配置（035 BillCodeService，表 BillNoEntity）：编号类型 EnumSequenceNumType 的值为 BillNoCode。
-- 规则 [YY][MM][DD][SEQ4]：日期加 4 位顺序号，全为数字（Next 返回 long）；IsRnd = 2 为顺序生成，Rreq = 0 按天。
USE alnedor;
DELETE FROM BillNoEntity WHERE BillNoCode IN ('1','2','3','4','5','6','7','8','9','10','11','12');
INSERT INTO BillNoEntity (BillNoCode, `Rule`, Rreq, IsRnd, LastNum) VALUES
  ('1', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('2', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('3', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('4', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('5', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('6', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('7', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('8', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('9', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('10', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('11', '[YY][MM][DD][SEQ4]', 0, 2, 0),
  ('12', '[YY][MM][DD][SEQ4]', 0, 2, 0);
