#!/bin/bash
# 安装并启动本机 MariaDB，重建库 alnedor 与 ORM（及数据引擎、数据迁移的库）：建表、存储过程与起始数据。用法：bash db/setup.sh
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin -uroot ping >/dev/null 2>&1; then
    service mariadb start || (mysqld_safe >/dev/null 2>&1 &)
    for i in $(seq 1 30); do mariadb-admin -uroot ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -uroot -e "DROP DATABASE IF EXISTS alnedor; DROP DATABASE IF EXISTS ORM;"
for f in [0-9][0-9]_*.sql; do
    mariadb -uroot < "$f"
done
echo "MariaDB ready: alnedor, ORM, dataengine, datamigration, dm_source, dm_target"
