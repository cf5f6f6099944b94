-- 库存管理（一级模块 3）：库存管理页按 EntityName 打开的其余界面；"单据审核"（122）是单据审核界面 FrmDocument，
-- 单据查询 FrmBillSearch 另列一行。管理员角色拥有这些模块
USE alnedor;
UPDATE GblModule SET EntityName = 'AlneDor.Client.HuRmSystem.FrmDocument' WHERE ID = 122;
INSERT INTO GblModule (ID, Code, Name, ParentId, EntityName, MenuId) VALUES
  (300, 'B300', '单据查询', 3, 'AlneDor.Client.HuRmSystem.FrmBillSearch', 300),
  (301, 'B301', '库存查询', 3, 'AlneDor.Client.HuRmSystem.FrmInventoryQuery', 301),
  (302, 'B302', '进出日志', 3, 'AlneDor.Client.HuRmSystem.FrmLogQuery', 302),
  (303, 'B303', '出入库明细', 3, 'AlneDor.Client.HuRmSystem.InOutDtl', 303),
  (304, 'B304', '申领记录', 3, 'AlneDor.Client.HuRmSystem.ApplyRecord', 304),
  (305, 'B305', '其他入库', 3, 'AlneDor.Client.HuRmSystem.HuOtherIn', 305),
  (306, 'B306', '物品报损', 3, 'AlneDor.Client.HuRmSystem.GoodsLoss', 306),
  (307, 'B307', '物品退库', 3, 'AlneDor.Client.HuRmSystem.Refund', 307),
  (308, 'B308', '退货', 3, 'AlneDor.Client.HuRmSystem.Remanufacturer', 308),
  (309, 'B309', '药房库存', 3, 'AlneDor.Client.HuRmSystem.DCWarehouses', 309),
  (310, 'B310', '入库单', 3, 'AlneDor.Client.HuRmSystem.Storage', 310),
  (311, 'B311', '盘点单', 3, 'AlneDor.Client.HuRmSystem.WarehouseStock', 311),
  (312, 'B312', '库房库存', 3, 'AlneDor.Client.HuRmSystem.Stocksearch', 312),
  (313, 'B313', '库房日志', 3, 'AlneDor.Client.HuRmSystem.IELog', 313),
  (314, 'B314', '单据汇总', 3, 'AlneDor.Client.HuRmSystem.BillSearch', 314),
  (315, 'B315', '效期查询', 3, 'AlneDor.Client.HuRmSystem.VidSearch', 315)
  ON DUPLICATE KEY UPDATE Name = VALUES(Name), ParentId = VALUES(ParentId), EntityName = VALUES(EntityName);
INSERT INTO GblRoleModule (RoleId, ModuleId)
  SELECT 1, m.ID FROM GblModule m
   WHERE m.ID BETWEEN 300 AND 315
     AND NOT EXISTS (SELECT 1 FROM GblRoleModule r WHERE r.RoleId = 1 AND r.ModuleId = m.ID);
-- 系统参数：库存单据是否自动审核（入库、出库、退货等界面打开时读取，值为 True/False）
INSERT INTO GblSetting (KeyNum, SetValue, DescRIBTION)
SELECT 'IsAutoAuditStockBill', 'False', '库存单据自动审核' FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM GblSetting g WHERE g.KeyNum = 'IsAutoAuditStockBill');
