#!/usr/bin/env bash
# Starts the stand-in for SQL Server (see Program.cs): the PostgreSQL cluster if it is down, the login role and
# the databases if missing (each loaded with the SQL of its folder), and the TDS front on 127.0.0.1,PORT.
#
#   start.sh PORT LOGIN PASSWORD MASTER_DB [CASE_DB ...]
#
# LOGIN/PASSWORD: the SQL Server login (a PostgreSQL role; the program's "User Name" and "Password").
# MASTER_DB: the master database ("Master Database"); CASE_DB: case databases, listed in the master database.
# Environment: PGPORT (the cluster's port, default 5432). The front's pid goes to /tmp/sqlserver-standin-PORT.pid,
# its output to /tmp/sqlserver-standin-PORT.log; stop.sh PORT stops what this started.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
if [ $# -lt 4 ]; then
  sed -n '5p' "$0" >&2
  exit 2
fi
port=$1 login=$2 password=$3 master=$4
shift 4
pgport=${PGPORT:-5432}
run=/tmp/sqlserver-standin-$port

as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else sudo -u postgres "$@"; fi; }
sql() { as_postgres psql -X -q -v ON_ERROR_STOP=1 -p "$pgport" "$@"; }

# The cluster.
if ! pg_isready -q -h 127.0.0.1 -p "$pgport"; then
  cluster=$(pg_lsclusters -h | awk -v p="$pgport" '$3 == p { print $1 " " $2; exit }')
  [ -n "$cluster" ] || { echo "no PostgreSQL cluster on port $pgport" >&2; exit 1; }
  as_postgres pg_ctlcluster $cluster start
  echo "$cluster" > "$run.cluster"
  for _ in $(seq 30); do pg_isready -q -h 127.0.0.1 -p "$pgport" && break; sleep 1; done
fi

# The login role.
sql -d postgres -v login="$login" -v password="$password" <<'EOF'
SELECT format('CREATE ROLE %I LOGIN PASSWORD %L', :'login', :'password')
WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'login') \gexec
EOF

# A database: created and loaded with the SQL of its folder when missing; the login may use what it holds.
database() {
  local name=$1 folder=$2
  if [ -z "$(sql -d postgres -At -v name="$name" <<<"SELECT 1 FROM pg_database WHERE datname = :'name'")" ]; then
    sql -d postgres -v name="$name" <<<'CREATE DATABASE :"name"'
    for file in "$folder"/*.sql; do
      sql -d "$name" -f "$file" || { sql -d postgres -v name="$name" <<<'DROP DATABASE :"name"'; exit 1; }
    done
  fi
  sql -d "$name" -v login="$login" <<'EOF'
GRANT USAGE ON SCHEMA dbo TO :"login";
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA dbo TO :"login";
GRANT USAGE, SELECT, UPDATE ON ALL SEQUENCES IN SCHEMA dbo TO :"login";
EOF
}

database "$master" "$here/MasterDatabase"
for case_db in "$@"; do
  database "$case_db" "$here/CaseDatabase"
  sql -d postgres -v name="$case_db" -v master="$master" <<<"ALTER DATABASE :\"name\" SET codestat.masterdatabase = :'master'"
  sql -d "$master" -v name="$case_db" <<'EOF'
INSERT INTO dbo.databases (database_name) SELECT :'name'
WHERE NOT EXISTS (SELECT 1 FROM dbo.databases WHERE database_name = :'name');
EOF
done

# The front.
dll="$here/bin/Debug/SqlServer.dll"
[ -f "$dll" ] || dotnet build "$here/SqlServer.csproj" -v q -nologo >&2
nohup dotnet "$dll" "$port" "$pgport" > "$run.log" 2>&1 &
echo $! > "$run.pid"
for _ in $(seq 60); do
  grep -qs listening "$run.log" && exit 0
  kill -0 "$(cat "$run.pid")" 2>/dev/null || break
  sleep 0.5
done
cat "$run.log" >&2
exit 1
