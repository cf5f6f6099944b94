-- 服务调用的存储过程（参数名与调用处匿名对象的属性名相同，顺序亦同）
USE alnedor;
DELIMITER //

-- 退药/取消收费时把数量加回共享库存：该药在执行科室、指定库房与库存类型下最新的有效批次
CREATE OR REPLACE PROCEDURE uspRS_UpdateSharedStoreQty(
    IN ItemID INT, IN ExecQty DOUBLE, IN WarehouseID INT, IN StoreTypeID INT, IN ExecDeptID INT)
BEGIN
    UPDATE HuStores SET StoreQty = StoreQty + ExecQty
     WHERE ID = (SELECT s.ID FROM (SELECT h.ID FROM HuStores h
                  WHERE h.ItemId = ItemID AND h.StoreLocId = ExecDeptID AND h.HouseId = WarehouseID
                    AND h.StoreTypeId = StoreTypeID AND h.IsActive = 1
                  ORDER BY h.ID DESC LIMIT 1) s);
END //

-- 收费发药时从执行科室的库存扣减数量：依次扣有效期最早的可用批次（数量大于 0、未停用、未报损）
CREATE OR REPLACE PROCEDURE uspRS_UpdateBillingStoreQty(
    IN temChargeItemID INT, IN ItemID INT, IN ExecQty DOUBLE, IN ExecLocID INT, IN CateID INT)
BEGIN
    DECLARE vRemain DOUBLE DEFAULT ExecQty;
    DECLARE vBatchId INT;
    DECLARE vQty DOUBLE;
    DECLARE vDone INT DEFAULT 0;
    DECLARE batches CURSOR FOR
        SELECT h.ID, h.StoreQty FROM HuStores h
         WHERE h.ItemId = ItemID AND h.StoreLocId = ExecLocID AND h.StoreQty > 0
           AND h.FlagStop <> 1 AND h.FlagDestory <> 1 AND h.IsActive = 1
         ORDER BY CASE WHEN h.ValidTime IS NULL THEN '9999-12-31' ELSE h.ValidTime END, h.StoreQty;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET vDone = 1;
    OPEN batches;
    take: LOOP
        FETCH batches INTO vBatchId, vQty;
        IF vDone = 1 OR vRemain <= 0 THEN
            LEAVE take;
        END IF;
        UPDATE HuStores SET StoreQty = StoreQty - LEAST(vQty, vRemain) WHERE ID = vBatchId;
        SET vRemain = vRemain - LEAST(vQty, vRemain);
    END LOOP;
    CLOSE batches;
END //

-- 流水号（055/060 的 GenernateSequenceNo* 以 "begin 过程名(参数 => :参数, ..., cv_1 => :cv_1); end;" 调用）：
-- 取序号类型的规则（SysSequenceConfig，科室的规则先于通用的 LocationId 0，取时加锁：别的事务中取的号未提交时，取号等它提交），当前值加一存回（本连接按存回的值返回，同时取号不重复）；
-- 按 ResetType（0 不重置、1 每年、2 每月、3 每天）上次取号（LastTime）不在本年/本月/本日时当前值从 1 重新开始，
-- 返回一行一列：前缀 + 动态内容 + 今天的日期（DateFormat 中 YYYY、YY、MM、DD；DateFormat 为空时不加） + 当前值（不足 SequenceLen 位左补 0）；
-- 没有规则时返回空值
CREATE OR REPLACE PROCEDURE GETSEQUENCEBYLoactionID(IN v_sequencename VARCHAR(50), IN v_dynamiccontent VARCHAR(200), IN v_locationid INT, OUT cv_1 INT)
BEGIN
    DECLARE v_id INT;
    DECLARE v_value VARCHAR(20);
    SELECT ID INTO v_id FROM SysSequenceConfig
     WHERE SequenceName = v_sequencename AND LocationId IN (v_locationid, 0)
     ORDER BY LocationId DESC, ID LIMIT 1 FOR UPDATE;
    UPDATE SysSequenceConfig
       SET CurrentValue = LAST_INSERT_ID(IF(DATE_FORMAT(LastTime, ELT(ResetType, '%Y', '%Y%m', '%Y%m%d')) <> DATE_FORMAT(NOW(), ELT(ResetType, '%Y', '%Y%m', '%Y%m%d')), 1, CurrentValue + 1)),
           LastTime = NOW()
     WHERE ID = v_id;
    SELECT CONCAT(IFNULL(Prefix, ''), IFNULL(v_dynamiccontent, ''),
                  IFNULL(DATE_FORMAT(NOW(), REPLACE(REPLACE(REPLACE(REPLACE(DateFormat, 'YYYY', '%Y'), 'YY', '%y'), 'MM', '%m'), 'DD', '%d')), ''),
                  IF(LENGTH(LAST_INSERT_ID()) >= SequenceLen, LAST_INSERT_ID(), LPAD(LAST_INSERT_ID(), SequenceLen, '0'))) AS SequenceNo
      FROM (SELECT 1 AS k) one LEFT JOIN SysSequenceConfig c ON c.ID = v_id;
END //

CREATE OR REPLACE PROCEDURE getsequence(IN v_sequencename VARCHAR(50), IN v_dynamiccontent VARCHAR(200), OUT cv_1 INT)
BEGIN CALL GETSEQUENCEBYLoactionID(v_sequencename, v_dynamiccontent, 0, cv_1); END //

CREATE OR REPLACE PROCEDURE getbillsequence(IN v_sequencename VARCHAR(50), IN v_dynamiccontent VARCHAR(200), OUT cv_1 INT)
BEGIN CALL GETSEQUENCEBYLoactionID(v_sequencename, v_dynamiccontent, 0, cv_1); END //

DELIMITER ;
