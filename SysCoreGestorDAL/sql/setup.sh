#!/usr/bin/env bash
# Creates (anew) the two databases of the program on this machine's PostgreSQL:
#   tellezo_admin  the administration database (companies, their configuration, users, groups, permissions)
#   tellezo        the company database (everything else)
# and the role tellezo that the program logs in as. Then loads admin/*.sql into the first and
# company/*.sql into the second, in name order. Run it as root or as postgres.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
if [ "$(id -un)" = postgres ]; then psql=(psql -X -q -v ON_ERROR_STOP=1); else psql=(runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1); fi

"${psql[@]}" -d postgres <<'SQL'
SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname IN ('tellezo_admin', 'tellezo') AND pid <> pg_backend_pid();
DROP DATABASE IF EXISTS tellezo_admin;
DROP DATABASE IF EXISTS tellezo;
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'tellezo') THEN CREATE ROLE tellezo LOGIN PASSWORD 'tellezo'; END IF;
END $$;
CREATE DATABASE tellezo_admin OWNER tellezo ENCODING 'UTF8' TEMPLATE template0;
CREATE DATABASE tellezo OWNER tellezo ENCODING 'UTF8' TEMPLATE template0;
SQL

load() {
  local db="$1" dir="$2" file
  for file in "$here/$dir"/*.sql; do
    [ -e "$file" ] || continue
    "${psql[@]}" -d "$db" -c "SET ROLE tellezo" -f - <"$file" >/dev/null
  done
}
load tellezo_admin admin
load tellezo company
