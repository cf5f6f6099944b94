-- 居家健康（HomeHealthService）的存储过程：转诊历史。订单管理与生活照护直接读写表 OuOrderInfo、OuService、OuServiceDtl，不用过程。
USE alnedor;

DELIMITER //

-- 病人的转诊记录，新的在前（HomeHealthService.GetpReferralHistory，结果映射为 UspReferralHistoryInquiry）
CREATE OR REPLACE PROCEDURE UspReferralHistoryInquiry(IN p_PatId INT)
BEGIN
    SELECT r.*
      FROM YlReferralRecord r
     WHERE r.PatId = p_PatId
     ORDER BY r.OperatorTime DESC, r.ID DESC;
END //

DELIMITER ;
