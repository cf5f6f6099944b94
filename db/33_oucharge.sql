-- 门诊收费的起始数据：收费类别（编码 1 诊疗、2 理疗、3 体检，收费与体检计费按编码取；体检的 ID 为诊疗界面检查页所按的 5540）与支付方式
-- （现金按名称取；编码 F 与 ID 411 为会员卡余额支付，编码 G 为积分抵扣，记账按名称取）
USE alnedor;
INSERT INTO BsMzFeety (ID, Code, Name, IsActive, OrderBy) VALUES
  (1, '1', '诊疗', 1, 1),
  (2, '2', '理疗', 1, 2),
  (5540, '3', '体检', 1, 3)
  ON DUPLICATE KEY UPDATE Code = VALUES(Code), Name = VALUES(Name);
INSERT INTO BsPayWay (ID, Code, Name, IsActive, OrderBy) VALUES
  (1, 'A', '现金', 1, 1),
  (411, 'F', '会员卡', 1, 2),
  (412, 'G', '积分', 1, 3),
  (413, 'H', '记账', 1, 4)
  ON DUPLICATE KEY UPDATE Code = VALUES(Code), Name = VALUES(Name);
-- 积分与记账不收钱：会员充值的支付方式框（不列会员卡与 IsNotModified 的）不列出它们
UPDATE BsPayWay SET IsNotModified = 1 WHERE ID IN (412, 413);
