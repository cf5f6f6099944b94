-- 其他入库单（013 HuRmBillHelper 的 HuQt 单据）：取最大/最小单号与 ID 的 HuOtherIn_GetTopN、按单号取单据的 HuOtherIn_SBillNo，
-- 与 25_hurm.sql 中其余单据的同名过程一样（参数依调用处的次序，cv_1 只为占位）
USE alnedor;
DELIMITER //

CREATE OR REPLACE PROCEDURE HuOtherIn_GetTopN(IN v_n VARCHAR(20), IN v_where TEXT, IN v_orderby VARCHAR(200), IN v_asc VARCHAR(10), OUT cv_1 INT)
BEGIN CALL uspHuRmBillTopN('HuOtherIn', v_n, v_where, v_orderby, v_asc); END //

CREATE OR REPLACE PROCEDURE HuOtherIn_SBillNo(IN v_billno VARCHAR(100), OUT cv_1 INT)
BEGIN SELECT * FROM HuOtherIn t WHERE t.BillNo = v_billno; END //

DELIMITER ;
