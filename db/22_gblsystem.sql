-- 数据分析（IDataAnalysis.GetDataAnalysisInfoByProc）按诊所与期间运行的存储过程。
-- 参数名即调用处传来的参数名（GblAnalysisQuerySetting.ParmName，取自 DataAnalysisQuery 的同名属性）：
-- BeginTime、EndTime 为起止日期（含两端），LocationId 为诊所。过程内的列一律带表别名，以免与参数同名。
USE alnedor;
DELIMITER //

-- 收费统计：有效发票的明细按收费大类汇总
CREATE OR REPLACE PROCEDURE uspChargeStatistics(IN BeginTime DATETIME, IN EndTime DATETIME, IN LocationId INT)
BEGIN
    SELECT f.Name AS FeeName,
           COUNT(DISTINCT i.ID) AS InvoiceCount,
           SUM(d.Amount) AS Amount,
           SUM(d.AmountPay) AS AmountPay
      FROM OuInvoiceDtl d
      JOIN OuInvoice i ON i.ID = d.InvoId
      JOIN BsItem b ON b.ID = d.ItemId
      JOIN BsMzFeety f ON f.ID = b.FeeMzId
     WHERE i.LocationId = LocationId AND i.IsCancel = 0
       AND i.InvoTime >= DATE(BeginTime) AND i.InvoTime < DATE(EndTime) + INTERVAL 1 DAY
     GROUP BY f.ID, f.Name, f.OrderBy
     ORDER BY f.OrderBy, f.ID;
END //

-- 收费汇总：有效发票按日汇总
CREATE OR REPLACE PROCEDURE uspChargeSummary(IN BeginTime DATETIME, IN EndTime DATETIME, IN LocationId INT)
BEGIN
    SELECT DATE(i.InvoTime) AS InvoDate,
           COUNT(*) AS InvoiceCount,
           SUM(i.AmountPay) AS AmountPay,
           SUM(i.FactGet) AS FactGet
      FROM OuInvoice i
     WHERE i.LocationId = LocationId AND i.IsCancel = 0
       AND i.InvoTime >= DATE(BeginTime) AND i.InvoTime < DATE(EndTime) + INTERVAL 1 DAY
     GROUP BY DATE(i.InvoTime)
     ORDER BY InvoDate;
END //

-- 病人类别统计：本诊所有效挂号按病人类别计数
CREATE OR REPLACE PROCEDURE uspPatCategory(IN BeginTime DATETIME, IN EndTime DATETIME, IN LocationId INT)
BEGIN
    SELECT h.PatTypeId,
           MAX(t.Name) AS PatTypeName,
           COUNT(*) AS RegCount
      FROM OuHosInfo h
      LEFT JOIN BsPatType t ON t.ID = h.PatTypeId
     WHERE h.RegDept = LocationId AND h.IsCancel = 0 AND h.IsHide = 0
       AND h.RegTime >= DATE(BeginTime) AND h.RegTime < DATE(EndTime) + INTERVAL 1 DAY
     GROUP BY h.PatTypeId
     ORDER BY h.PatTypeId;
END //

-- 新老病人统计：本诊所有效挂号按医生分初诊、复诊计数
CREATE OR REPLACE PROCEDURE uspCNewReturnPat(IN BeginTime DATETIME, IN EndTime DATETIME, IN LocationId INT)
BEGIN
    SELECT h.DoctorId,
           u.Name AS DoctorName,
           SUM(CASE WHEN h.IsReturnVisit = 1 THEN 0 ELSE 1 END) AS NewCount,
           SUM(CASE WHEN h.IsReturnVisit = 1 THEN 1 ELSE 0 END) AS ReturnCount
      FROM OuHosInfo h
      LEFT JOIN BsUser u ON u.ID = h.DoctorId
     WHERE h.RegDept = LocationId AND h.IsCancel = 0 AND h.IsHide = 0
       AND h.RegTime >= DATE(BeginTime) AND h.RegTime < DATE(EndTime) + INTERVAL 1 DAY
     GROUP BY h.DoctorId, u.Name
     ORDER BY h.DoctorId;
END //

DELIMITER ;
