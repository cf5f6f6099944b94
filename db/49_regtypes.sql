-- 挂号界面的病人类型（编码 01 为自费病人，网上预约按此编码取；116 为建档与预约的默认类型）与挂号类别，已有时不重复插入
USE alnedor;
INSERT INTO BsPatType (ID, Code, Name, IsActive) SELECT 1, '01', '自费病人', 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM BsPatType);
INSERT INTO BsPatType (ID, Code, Name, IsActive) SELECT 116, '116', '其他', 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM BsPatType WHERE ID = 116);
INSERT INTO BsRegType (ID, Name, IsActive, OrderBy) SELECT 1, '普通号', 1, 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM BsRegType);
