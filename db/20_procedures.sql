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

DELIMITER ;
