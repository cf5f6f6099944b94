-- 挂号界面的病人类型（编码 01 为自费病人，网上预约按此编码取）与挂号类别各一行，已有时不重复插入
USE alnedor;
INSERT INTO BsPatType (ID, Code, Name, IsActive) SELECT 1, '01', '自费病人', 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM BsPatType);
INSERT INTO BsRegType (ID, Name, IsActive, OrderBy) SELECT 1, '普通号', 1, 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM BsRegType);
