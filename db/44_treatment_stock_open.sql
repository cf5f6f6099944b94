-- 库存管理首次打开：诊所的默认仓库。
-- 系统维护新增诊所时随即为其建一个默认仓库（FrmLocationViewModel.AddBsHouse：编码为已有仓库数加一，
-- 名称为诊所名加“仓库”，物资管理库），起始数据里的诊所 1 是直接写入的，没有这个仓库。库存界面打开时
-- 取本诊所的物资管理库为当前库房（没有仓库时提示“未获取到仓库”），新单据的单号取自当前库房的编码
-- （HuRmBillHelper.BuildNewBillNo），所以诊所 1 须有它的默认仓库
USE alnedor;
INSERT INTO BsHouse (Code, Name, PyCode, WbCode, OrderBy, IsActive, IconIndex, LocationID, ISWZGL, ModiOperId, ModiTime)
SELECT '1', '诊所仓库', 'ZS', 'YR', 1, 1, 0, 1, 1, 1, NOW() FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BsHouse h WHERE h.LocationID = 1);

-- 物品分组：入库、出库等界面的物品树按分组（BsGroup）列库存物品（项目字典维护第二页新增的物品选其分组），
-- 没有维护分组的界面，起始数据给一个
INSERT INTO BsGroup (Name, IsActive, OrderBy)
SELECT '耗材', 1, 1 FROM DUAL
 WHERE NOT EXISTS (SELECT 1 FROM BsGroup);
