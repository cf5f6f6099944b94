-- 药房（科室）库存：药房库存查询（CommonService.Find 的 uspRmstoresTotal、uspRmstoresDtail，库存查询界面按 RoomId 查）
-- 与药房库存日志查询（usprmstorelogdynamic，日志界面按 RoomId 查）。批号、条码、厂家取自药房库存来源的库房批次。
-- 调用方式同 25_hurm.sql：条件与排序为拼好的文字，cv_1 只为占位。
USE alnedor;
-- 条件文字由客户端拼成，单引号已写成两个（Oracle 的写法）；反斜杠按普通字符，引号才不会被它转义
SET SESSION sql_mode = CONCAT(@@sql_mode, ',NO_BACKSLASH_ESCAPES');

-- 药房库存批次及物品信息（条件列：RoomId、IsOnlyForSys、ItemCode、ItemName、PYCode、WBCode、Groupmainid、CompId、ProduceDate、LIMITDATE、ItemId、StockNum）
CREATE OR REPLACE VIEW vRmStores AS
SELECT s.ID, s.RoomId, s.ItemId, i.Code AS ItemCode, i.Name AS ItemName, i.PyCode AS PYCode, i.WbCode AS WBCode,
       i.Spec, i.GroupMainId AS Groupmainid, i.IsOnlyForSys, s.CompId, h.InBatchNo, h.PNo, h.BarCode,
       s.ProduceDate, s.LimitDate, s.StockNum, s.StockPrice, s.RetailPrice, s.UnitId, u.Name AS UnitName,
       m.Name AS ManufactureryName, d.UnderlineKc AS UnderLineKc, d.UperlineKc AS UperLineKc
  FROM Rmstores s
  JOIN BsItem i ON i.ID = s.ItemId
  LEFT JOIN HuStores h ON h.ID = s.InBatchId
  LEFT JOIN BsUnit u ON u.ID = s.UnitId
  LEFT JOIN BsManufacturer m ON m.ID = h.MANUID
  LEFT JOIN BsItemDrug d ON d.ItemId = s.ItemId;

-- 药房库存日志及物品、批次信息（条件列：RoomId、ItemCode、HappenTime、PNo、ActType）
CREATE OR REPLACE VIEW vRmStoreLog AS
SELECT l.ID, l.RoomId, l.ItemId, i.Code AS ItemCode, i.Name AS ItemName, i.Spec, h.PNo, l.LsActType AS ActType,
       l.HappenTime, l.HappenNum, l.BeforeStockNum, l.AfterStockNum, l.StockPrice, l.RetailPrice,
       l.BillNo, l.Memo, l.InBatchId, l.UnitId, u.Name AS UnitName
  FROM RmStoreLog l
  LEFT JOIN BsItem i ON i.ID = l.ItemId
  LEFT JOIN Rmstores s ON s.ID = l.InBatchId
  LEFT JOIN HuStores h ON h.ID = s.InBatchId
  LEFT JOIN BsUnit u ON u.ID = l.UnitId;

DELIMITER //

-- 药房库存查询（按物品汇总）：CommonService.Find("uspRmstoresTotal", 条件, 排序)
CREATE OR REPLACE PROCEDURE uspRmstoresTotal(IN v_WhereCondition TEXT, IN v_OrderByExpression TEXT, OUT cv_1 INT)
BEGIN
    EXECUTE IMMEDIATE CONCAT(
        'SELECT ItemId AS ID, ItemId, MAX(ItemCode) AS ItemCode, MAX(ItemName) AS ItemName, MAX(Spec) AS Spec, MAX(UnitName) AS UnitName,',
        ' SUM(StockNum) AS StockNumSum, SUM(StockNum * StockPrice) AS TotalPrice, SUM(StockNum * RetailPrice) AS TotalRetail,',
        ' MAX(UnderLineKc) AS UnderLineKc, CAST(NULLIF(MAX(UperLineKc), '''') AS DOUBLE) AS UperLineKc',
        ' FROM vRmStores WHERE (', v_WhereCondition, ') GROUP BY ItemId',
        IF(COALESCE(v_OrderByExpression, '') = '', ' ORDER BY MAX(ItemName), ItemId', CONCAT(' ORDER BY ', v_OrderByExpression)));
END //

-- 药房库存查询的批次明细：CommonService.Find("uspRmstoresDtail", 条件, 排序)
CREATE OR REPLACE PROCEDURE uspRmstoresDtail(IN v_WhereCondition TEXT, IN v_OrderByExpression TEXT, OUT cv_1 INT)
BEGIN
    EXECUTE IMMEDIATE CONCAT(
        'SELECT ID, ItemId, ItemCode, ItemName, Spec, UnitName, InBatchNo, PNo, BarCode, ProduceDate, LimitDate, ManufactureryName,',
        ' StockNum, StockPrice, RetailPrice, StockNum * StockPrice AS PriceTotal, StockNum * RetailPrice AS RetailTotal',
        ' FROM vRmStores WHERE (', v_WhereCondition, ')',
        IF(COALESCE(v_OrderByExpression, '') = '', ' ORDER BY ID', CONCAT(' ORDER BY ', v_OrderByExpression)));
END //

-- 药房库存日志查询：CommonService.Find("usprmstorelogdynamic", 条件, 排序)
CREATE OR REPLACE PROCEDURE usprmstorelogdynamic(IN v_WhereCondition TEXT, IN v_OrderByExpression TEXT, OUT cv_1 INT)
BEGIN
    EXECUTE IMMEDIATE CONCAT('SELECT * FROM vRmStoreLog WHERE ', v_WhereCondition,
        IF(COALESCE(v_OrderByExpression, '') = '', ' ORDER BY HappenTime, ID', CONCAT(' ORDER BY ', v_OrderByExpression)));
END //

DELIMITER ;
