-- 登录与公共服务：模块表、窗口功能表，及服务调用的存储过程（LoginService、CommonService）
-- 模块与窗口功能不在实体中，只由下面的过程读取
USE alnedor;

-- 模块（主窗口的一级模块、其中的界面、界面中的功能，ParentId 为上级模块）
CREATE TABLE IF NOT EXISTS `GblModule` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` varchar(50) NULL,
  `Name` varchar(100) NULL,
  `ParentId` int NOT NULL DEFAULT 0,
  `EntityName` varchar(200) NULL,
  `MenuId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (`ID`)
);

-- 角色在窗口（MenuId）上可用的功能
CREATE TABLE IF NOT EXISTS `GblRoleWindowFunction` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `RoleId` int NOT NULL DEFAULT 0,
  `MenuId` int NOT NULL DEFAULT 0,
  `FunctionId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);

DELIMITER //

-- 全部有效模块，IsChecked 为角色是否拥有（LoginService.GetRoleModule）
CREATE OR REPLACE PROCEDURE uspRoleModuleQry(IN p_RoleID INT)
BEGIN
    SELECT m.ID, m.Code, m.Name, m.ParentId, m.EntityName, m.MenuId,
           EXISTS(SELECT 1 FROM GblRoleModule r WHERE r.RoleId = p_RoleID AND r.ModuleId = m.ID) AS IsChecked
      FROM GblModule m
     WHERE m.IsActive = 1
     ORDER BY m.ParentId, m.MenuId;
END //

-- 库房中 30 天内到期与已过期、尚有库存的未结清批次（LoginService.GetHuStoreExpireDateWarning）
CREATE OR REPLACE PROCEDURE uspHuStoreExpireDateWarningQry(IN p_HouseID INT)
BEGIN
    SELECT s.ID, i.Name, s.InBatchNo, s.LimitDate, s.StockNum
      FROM HuStores s
      JOIN BsItem i ON i.ID = s.ItemId
     WHERE s.HouseId = p_HouseID AND s.StockNum > 0 AND s.IsBalance = 0
       AND s.LimitDate > '1900-01-01' AND s.LimitDate < DATE_ADD(CURDATE(), INTERVAL 30 DAY)
     ORDER BY s.LimitDate;
END //

-- 操作员（按其角色）在窗口上可用的功能（CommonService.GetUspWindowOperFunction）
CREATE OR REPLACE PROCEDURE uspWindowOperFunctionQry(IN p_MenuId INT, IN p_OperId INT)
BEGIN
    SELECT DISTINCT f.FunctionId
      FROM GblRoleWindowFunction f
      JOIN BsUser u ON u.RoleId = f.RoleId
     WHERE f.MenuId = p_MenuId AND u.ID = p_OperId;
END //

DELIMITER ;
