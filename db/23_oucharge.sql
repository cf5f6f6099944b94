-- 门诊收费（IOuChargeService）调用的存储过程。
-- 过程名即调用处的类名，参数按调用处匿名对象的属性依次传入；过程内的列一律带表别名，以免与参数同名。
USE alnedor;
DELIMITER //

-- 结算单：收费单按支付方式汇总的金额（PayWayAmount 为文字）与记账金额；没有支付记录的收费单也有一行。
-- InvoID 不直接取主键列：结果读入 DataTable 时主键列会使同一收费单的各行并成一行
CREATE OR REPLACE PROCEDURE uspSettlementBill(IN InvoId INT)
BEGIN
    SELECT COALESCE(p.InvoId, i.ID) AS InvoID,
           w.Name AS PayWayName,
           CAST(COALESCE(SUM(p.Amount), 0) AS CHAR) AS PayWayAmount,
           i.AccountAmount AS AccountAmount
      FROM OuInvoice i
      LEFT JOIN OuInvoicePay p ON p.InvoId = i.ID
      LEFT JOIN BsPayWay w ON w.ID = p.PaywayId
     WHERE i.ID = InvoId
     GROUP BY i.ID, p.InvoId, i.AccountAmount, w.ID, w.Name, w.OrderBy
     ORDER BY w.OrderBy, w.ID;
END //

-- 收费生成待发药记录时，为其单据建药房的发药单据（单据与明细以发票 ID 为键，药房为执行科室的第一个启用的库房；
-- 发药 DealOuDrugDistribute 按发票 ID 读二者，库房与诊室的药房相同时不做调拨兑换）
CREATE OR REPLACE TRIGGER trgOuDrugDistributeInst AFTER INSERT ON OuDrugDistribute FOR EACH ROW
BEGIN
    DECLARE v_house INT;
    IF NEW.InvoId > 0 AND NOT EXISTS (SELECT 1 FROM OulInstInvoice WHERE ID = NEW.InvoId) THEN
        SET v_house = IFNULL((SELECT ID FROM BsHouse WHERE LocationID = NEW.ExecDeptId AND IsActive ORDER BY ID LIMIT 1), 0);
        INSERT INTO OulInstInvoice (ID, HouId, IsDistributed, OpRate, RgRtPresTag) VALUES (NEW.InvoId, v_house, 0, '0', '0');
        INSERT INTO OulInstDetails (ID, HouId) VALUES (NEW.InvoId, v_house);
    END IF;
END //

DELIMITER ;
