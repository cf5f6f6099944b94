-- 数据库与账号：主库 alnedor（程序的实体表），ORM 库（配置表 SCB_CONFIG 与日志表 LORVIRA_LOG，映射中的 Schema("ORM")）
CREATE DATABASE IF NOT EXISTS alnedor CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS ORM CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'alnedor'@'localhost' IDENTIFIED BY 'alnedor';
CREATE USER IF NOT EXISTS 'alnedor'@'127.0.0.1' IDENTIFIED BY 'alnedor';
GRANT ALL PRIVILEGES ON alnedor.* TO 'alnedor'@'localhost';
GRANT ALL PRIVILEGES ON alnedor.* TO 'alnedor'@'127.0.0.1';
GRANT ALL PRIVILEGES ON ORM.* TO 'alnedor'@'localhost';
GRANT ALL PRIVILEGES ON ORM.* TO 'alnedor'@'127.0.0.1';
FLUSH PRIVILEGES;
