#!/usr/bin/env bash
# Stand-in for the ERP's database behind Import Cost Centre (the ERP's server can't be had here):
# starts the local PostgreSQL server, (re)creates the database with stubs/erp/schema.sql, and
# registers the ODBC data source that the program's setting ErpConnection names (DSN=MireNixERP)
# in /etc/odbc.ini, through Debian's odbc-postgresql driver. Installs nothing: it needs the
# packages postgresql, unixodbc and odbc-postgresql, and root. Mono's System.Data.Odbc reaches
# unixODBC through its own dllmap (odbc32.dll -> libodbc.so.2), so no symlink is needed.
# Environment: ERP_DSN (MireNixERP), ERP_DB (mirenix_erp), ERP_USER/ERP_PASSWORD (mirenix).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dsn=${ERP_DSN:-MireNixERP}
db=${ERP_DB:-mirenix_erp}
user=${ERP_USER:-mirenix}
password=${ERP_PASSWORD:-mirenix}

# The server: the newest installed version's cluster, made if the package made none.
version=$(ls /usr/lib/postgresql | sort -V | tail -n 1)
pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main"' | grep -q . || pg_createcluster "$version" main
pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main" && $4 == "online"' | grep -q . ||
    pg_ctlcluster "$version" main start
port=$(pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main" { print $3 }')
for _ in $(seq 1 30); do pg_isready -q -p "$port" && break; sleep 1; done
pg_isready -q -p "$port"

# The database, its owner and the schema, loaded fresh.
psql() { PGOPTIONS="-c client_min_messages=warning" runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1 -p "$port" "$@"; }
psql -d postgres -c "DROP DATABASE IF EXISTS $db WITH (FORCE)"
psql -d postgres -c "DROP ROLE IF EXISTS $user"
psql -d postgres -c "CREATE ROLE $user LOGIN PASSWORD '$password'"
psql -d postgres -c "CREATE DATABASE $db OWNER $user"
PGPASSWORD=$password PGOPTIONS="-c client_min_messages=warning" command psql -X -q -v ON_ERROR_STOP=1 -h localhost -p "$port" -U "$user" -d "$db" -f "$here/schema.sql"

# The data source, with the Unicode driver that odbc-postgresql registered in odbcinst.ini.
driver="PostgreSQL Unicode"
odbcinst -q -d -n "$driver" >/dev/null
odbcinst -u -s -l -n "$dsn" >/dev/null 2>&1 || true
printf '[%s]\nDescription=Stand-in for the ERP database behind Import Cost Centre\nDriver=%s\nServername=localhost\nPort=%s\nDatabase=%s\nUsername=%s\nPassword=%s\n' \
    "$dsn" "$driver" "$port" "$db" "$user" "$password" | odbcinst -i -s -l -r >/dev/null
echo "ERP stand-in: DSN=$dsn -> PostgreSQL $version, database $db on port $port"
