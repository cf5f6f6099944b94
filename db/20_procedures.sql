-- 服务调用的存储过程（参数名与调用处匿名对象的属性名相同，顺序亦同）
USE alnedor;
DELIMITER //

-- 退药/取消收费时把数量加回共享库存：该药在执行科室、指定库房与库存类型下最新的有效批次
CREATE OR REPLACE PROCEDURE uspRS_UpdateSharedStoreQty(
    IN ItemID INT, IN ExecQty DOUBLE, IN WarehouseID INT, IN StoreTypeID INT, IN ExecDeptID INT)
BEGIN
    UPDATE HuStores SET StoreQty = StoreQty + ExecQty
     WHERE ID = (SELECT s.ID FROM (SELECT ID FROM HuStores
                  WHERE ItemId = ItemID AND StoreLocId = ExecDeptID AND HouseId = WarehouseID
                    AND StoreTypeId = StoreTypeID AND IsActive = 1
                  ORDER BY ID DESC LIMIT 1) s);
END //

-- 收费发药时从执行科室的库存扣减数量：依次扣有效期最早的可用批次（数量大于 0、未停用、未报损）
CREATE OR REPLACE PROCEDURE uspRS_UpdateBillingStoreQty(
    IN temChargeItemID INT, IN ItemID INT, IN ExecQty DOUBLE, IN ExecLocID INT, IN CateID INT)
BEGIN
    DECLARE remain DOUBLE DEFAULT ExecQty;
    DECLARE batchId INT;
    DECLARE qty DOUBLE;
    DECLARE done INT DEFAULT 0;
    DECLARE batches CURSOR FOR
        SELECT ID, StoreQty FROM HuStores
         WHERE ItemId = ItemID AND StoreLocId = ExecLocID AND StoreQty > 0
           AND FlagStop <> 1 AND FlagDestory <> 1 AND IsActive = 1
         ORDER BY CASE WHEN ValidTime IS NULL THEN '9999-12-31' ELSE ValidTime END, StoreQty;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET done = 1;
    OPEN batches;
    take: LOOP
        FETCH batches INTO batchId, qty;
        IF done = 1 OR remain <= 0 THEN
            LEAVE take;
        END IF;
        UPDATE HuStores SET StoreQty = StoreQty - LEAST(qty, remain) WHERE ID = batchId;
        SET remain = remain - LEAST(qty, remain);
    END LOOP;
    CLOSE batches;
END //

DELIMITER ;
