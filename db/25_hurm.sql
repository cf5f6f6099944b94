-- 药库（医材库存）服务与业务调用的存储过程、视图与函数（057 HuRmBillQueryService，013 HuRmBillHelper，055 CommonService.Find 的库存查询）
-- 服务以 "begin 过程名(参数 => :参数, ..., cv_1 => :cv_1); end;" 调用：过程的参数依调用处写出的次序声明，
-- 结果集直接 SELECT 返回，cv_1（Oracle 的游标输出）只为占位。
USE alnedor;
-- 条件文字由客户端拼成，单引号已写成两个（Oracle 的写法）；反斜杠按普通字符，引号才不会被它转义
SET SESSION sql_mode = CONCAT(@@sql_mode, ',NO_BACKSLASH_ESCAPES');
DELIMITER //

-- Oracle 的 to_date：客户端拼进查询条件的日期文字，按几种常见写法解析（格式串不用）
CREATE OR REPLACE FUNCTION to_date(s VARCHAR(64), fmt VARCHAR(64)) RETURNS DATETIME DETERMINISTIC
BEGIN
    DECLARE d VARCHAR(64) DEFAULT TRIM(s);
    IF d REGEXP '^[0-9]{4}-' THEN
        RETURN STR_TO_DATE(d, IF(d LIKE '% %', '%Y-%m-%d %H:%i:%s', '%Y-%m-%d'));
    ELSEIF d REGEXP '^[0-9]{4}/' THEN
        RETURN STR_TO_DATE(d, IF(d LIKE '% %', '%Y/%c/%e %k:%i:%s', '%Y/%c/%e'));
    ELSEIF d REGEXP '(AM|PM)$' THEN
        RETURN STR_TO_DATE(d, '%c/%e/%Y %r');
    END IF;
    RETURN STR_TO_DATE(d, IF(d LIKE '% %', '%c/%e/%Y %k:%i:%s', '%c/%e/%Y'));
END //

-- 库房待审核单据：本库房未审核的入库、出库、退库、报损、院内退药单，及他库调入本库房、已出库未接收的调拨单。
-- LsActType 为 HuActTypeEnum 的值：入库单 3，出库单 4，报损报溢 5，退库单 11，院内退药单 12，调拨入库 1；
-- Type 为单据审核界面所列的入库审核单、出库审核单（EnumHuActTypeName），金额为明细的进价、零售合计
CREATE OR REPLACE PROCEDURE uspSelectHuNotAuthorize(IN v_HouseId INT, OUT cv_1 INT)
BEGIN
    SELECT t.ID, t.Type, t.LsActType, t.BillNo, t.OperTime, t.StockTotle, t.RetailTotle
      FROM (SELECT s.ID, '入库审核单' AS Type, 3 AS LsActType, s.BillNo, s.OperTime,
                   (SELECT SUM(d.DrugNum * d.StockPrice) FROM HuStockDtl d WHERE d.BillId = s.ID) AS StockTotle, (SELECT SUM(d.DrugNum * d.RetailPrice) FROM HuStockDtl d WHERE d.BillId = s.ID) AS RetailTotle
              FROM HuStock s WHERE s.HouseId = v_HouseId AND s.IsSign = 0
            UNION ALL
            SELECT o.ID, '出库审核单', 4, o.BillNo, o.OperTime,
                   (SELECT SUM(d.DrugNum * d.StockPrice) FROM HuOutDtl d WHERE d.BillId = o.ID), (SELECT SUM(d.DrugNum * d.RetailPrice) FROM HuOutDtl d WHERE d.BillId = o.ID)
              FROM HuOut o WHERE o.HouseId = v_HouseId AND o.IsSign = 0
            UNION ALL
            SELECT b.ID, '出库审核单', 11, b.BillNo, b.OperTime,
                   (SELECT SUM(d.DrugNum * d.StockPrice) FROM HuBackDtl d WHERE d.BillId = b.ID), (SELECT SUM(d.DrugNum * d.RetailPrice) FROM HuBackDtl d WHERE d.BillId = b.ID)
              FROM HuBack b WHERE b.HouseId = v_HouseId AND b.IsSign = 0
            UNION ALL
            SELECT l.ID, '出库审核单', 5, l.BillNo, l.OperTime,
                   (SELECT SUM(d.DrugNum * d.StockPrice) FROM HuLoseDtl d WHERE d.BillId = l.ID), (SELECT SUM(d.DrugNum * d.RetailPrice) FROM HuLoseDtl d WHERE d.BillId = l.ID)
              FROM HuLose l WHERE l.HouseId = v_HouseId AND l.IsSign = 0
            UNION ALL
            SELECT r.ID, '入库审核单', 12, r.BillNo, r.OperTime,
                   (SELECT SUM(d.DrugNum * d.StockPrice) FROM RmApplbackDtl d WHERE d.BillId = r.ID), (SELECT SUM(d.DrugNum * d.RetailPrice) FROM RmApplbackDtl d WHERE d.BillId = r.ID)
              FROM RmApplback r WHERE r.HouseId = v_HouseId AND r.IsSign = 0
            UNION ALL
            SELECT d.ID, '入库审核单', 1, d.BillNo, d.OperTime,
                   (SELECT SUM(x.DrugNum * x.StockPrice) FROM HuOutDtl x WHERE x.BillId = d.ID), (SELECT SUM(x.DrugNum * x.RetailPrice) FROM HuOutDtl x WHERE x.BillId = d.ID)
              FROM HuOut d WHERE d.DepotId = v_HouseId AND d.IsSign = 1 AND d.YFSign = 0) t
     ORDER BY t.OperTime, t.ID;
END //

-- 单据表取前 n 条：条件与排序字段由单据业务拼成，v_asc 为 '1' 时升序，否则降序
CREATE OR REPLACE PROCEDURE uspHuRmBillTopN(IN p_Table VARCHAR(64), IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10))
BEGIN
    EXECUTE IMMEDIATE CONCAT('SELECT * FROM ', p_Table, ' WHERE ', v_where, ' ORDER BY ', v_orderby,
                             IF(v_asc = '1', ' ASC', ' DESC'), ' LIMIT ', CAST(v_n AS UNSIGNED));
END //

-- 各单据的 <单据>_GetTopN（取最大/最小单号与 ID）与 <单据>_SBillNo（按单号取单据）
CREATE OR REPLACE PROCEDURE HuStock_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuStock', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuOut_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuOut', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuBack_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuBack', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuLose_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuLose', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuStockReq_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuStockReq', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE RmAppDrug_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('RmAppDrug', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE RmApplback_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('RmApplback', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuCheck_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuCheck', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuPy_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuPy', v_n, v_where, v_orderby, v_asc); END //
CREATE OR REPLACE PROCEDURE HuPk_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuPk', v_n, v_where, v_orderby, v_asc); END //

CREATE OR REPLACE PROCEDURE HuStock_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuStock t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuOut_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuOut t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuBack_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuBack t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuLose_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuLose t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuStockReq_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuStockReq t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE RmAppDrug_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM RmAppDrug t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE RmApplback_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM RmApplback t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuCheck_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuCheck t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuPy_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuPy t WHERE t.BillNo = v_billno; END //
CREATE OR REPLACE PROCEDURE HuPk_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuPk t WHERE t.BillNo = v_billno; END //

DELIMITER ;

-- 库房库存批次及物品信息（库存查询的条件列：HouseId、IsOnlyForSys、ItemCode、ItemName、PYCode、WBCode、Groupmainid、CompId、ProduceDate、LIMITDATE、ItemId、StockNum）
CREATE OR REPLACE VIEW vHuStores AS
SELECT s.ID, s.HouseId, s.ItemId, i.Code AS ItemCode, i.Name AS ItemName, i.PyCode AS PYCode, i.WbCode AS WBCode,
       i.Spec, i.GroupMainId AS Groupmainid, i.IsOnlyForSys, s.CompId, s.InBatchNo, s.PNo, s.BarCode,
       s.ProduceDate, s.LimitDate, s.StockNum, s.StockPrice, s.RetailPrice, s.UnitId, u.Name AS UnitName,
       m.Name AS ManufactureryName, s.IsBalance, d.UnderlineKc AS UnderLineKc, d.UperlineKc AS UperLineKc
  FROM HuStores s
  JOIN BsItem i ON i.ID = s.ItemId
  LEFT JOIN BsUnit u ON u.ID = s.UnitId
  LEFT JOIN BsManufacturer m ON m.ID = s.MANUID
  LEFT JOIN BsItemDrug d ON d.ItemId = s.ItemId;

-- 库存日志及物品、批次信息（日志查询的条件列：HouseId、ItemCode、HappenTime、PNo、ActType）；
-- ActType 为日志界面类型下拉的 EnumHuActTypeName：入库（数量增加）1，出库（数量减少）2
CREATE OR REPLACE VIEW vHuStoreLog AS
SELECT l.ID, l.HouseId, l.ItemId, i.Code AS ItemCode, i.Name AS ItemName, i.Spec, s.PNo, IF(l.HappenNum >= 0, 1, 2) AS ActType,
       l.HappenTime, l.HappenNum, l.BeforeStockNum, l.AfterStockNum, l.BeforeTotalStockNum, l.AfterTotalStockNum,
       l.StockPrice, l.RetailPrice, l.BillNo, l.Memo, l.InBatchId, l.UnitId, u.Name AS UnitName
  FROM HuStoreLog l
  LEFT JOIN BsItem i ON i.ID = l.ItemId
  LEFT JOIN HuStores s ON s.ID = l.InBatchId
  LEFT JOIN BsUnit u ON u.ID = l.UnitId;

DELIMITER //

-- 库存查询（按物品汇总未结清批次）：CommonService.Find("uspHustoresTotal", 条件, 排序)
CREATE OR REPLACE PROCEDURE uspHustoresTotal(IN v_WhereCondition TEXT, IN v_OrderByExpression TEXT, OUT cv_1 INT)
BEGIN
    EXECUTE IMMEDIATE CONCAT(
        'SELECT ItemId AS ID, ItemId, MAX(ItemCode) AS ItemCode, MAX(ItemName) AS ItemName, MAX(Spec) AS Spec, MAX(UnitName) AS UnitName,',
        ' SUM(StockNum) AS StockNumSum, SUM(StockNum * StockPrice) AS TotalPrice, SUM(StockNum * RetailPrice) AS TotalRetail,',
        ' MAX(UnderLineKc) AS UnderLineKc, CAST(NULLIF(MAX(UperLineKc), '''') AS DOUBLE) AS UperLineKc',
        ' FROM vHuStores WHERE IsBalance = 0 AND (', v_WhereCondition, ') GROUP BY ItemId',
        IF(COALESCE(v_OrderByExpression, '') = '', ' ORDER BY MAX(ItemName), ItemId', CONCAT(' ORDER BY ', v_OrderByExpression)));
END //

-- 库存查询的批次明细：CommonService.Find("uspHustoresDtail", 条件, 排序)
CREATE OR REPLACE PROCEDURE uspHustoresDtail(IN v_WhereCondition TEXT, IN v_OrderByExpression TEXT, OUT cv_1 INT)
BEGIN
    EXECUTE IMMEDIATE CONCAT(
        'SELECT ID, ItemId, ItemCode, ItemName, Spec, UnitName, InBatchNo, PNo, BarCode, ProduceDate, LimitDate, ManufactureryName,',
        ' StockNum, StockPrice, RetailPrice, StockNum * StockPrice AS PriceTotal, StockNum * RetailPrice AS RetailTotal',
        ' FROM vHuStores WHERE IsBalance = 0 AND (', v_WhereCondition, ')',
        IF(COALESCE(v_OrderByExpression, '') = '', ' ORDER BY ID', CONCAT(' ORDER BY ', v_OrderByExpression)));
END //

-- 库存日志查询：CommonService.Find("usphustorelogdynamic", 条件, 排序)
CREATE OR REPLACE PROCEDURE usphustorelogdynamic(IN v_WhereCondition TEXT, IN v_OrderByExpression TEXT, OUT cv_1 INT)
BEGIN
    EXECUTE IMMEDIATE CONCAT('SELECT * FROM vHuStoreLog WHERE ', v_WhereCondition,
        IF(COALESCE(v_OrderByExpression, '') = '', ' ORDER BY HappenTime, ID', CONCAT(' ORDER BY ', v_OrderByExpression)));
END //

DELIMITER ;
