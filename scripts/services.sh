#!/bin/bash
# Starts what the updater reaches, all on 127.0.0.1: PostgreSQL with the sample database
# (src/Database), the update mirror stand-in (FTP, port 2121) serving a folder built from
# stubs/UpdateMirror, and the report service stand-in (HTTP, port 5080).
# Usage: bash scripts/services.sh [path/to/HOAutoUpdate2_PG.exe]   (the exe is served as the new AutoUpdate)
# MIRROR_DIR and REPORT_FILE choose where the mirror folder and the reported client go.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
MIRROR_DIR=${MIRROR_DIR:-/tmp/tordarix-mirror}
REPORT_FILE=${REPORT_FILE:-/tmp/tordarix-report-client.json}

# The program converts file times with the Windows zone id "India Standard Time"; give Linux that name
# for Asia/Kolkata (a host setting, not code).
[ -e "/usr/share/zoneinfo/India Standard Time" ] || ln -s Asia/Kolkata "/usr/share/zoneinfo/India Standard Time"

pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main
pg_ctlcluster 15 main start 2>/dev/null || true
# The connected-users check tells sessions apart by PG_STAT_ACTIVITY.CLIENT_HOSTNAME, which the server
# fills only with log_hostname on.
su postgres -c "psql -q -c 'ALTER SYSTEM SET log_hostname = on' -c 'SELECT pg_reload_conf()'" >/dev/null
su postgres -c "psql -v ON_ERROR_STOP=1 -q" <<'SQL'
DO $$ BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'tordarix') THEN CREATE ROLE tordarix LOGIN PASSWORD 'tordarix'; END IF; END $$;
DROP DATABASE IF EXISTS tordarix WITH (FORCE);
CREATE DATABASE tordarix OWNER tordarix;
SQL
PGPASSWORD=tordarix psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U tordarix -d tordarix -f "$root/src/Database/Tordarix_PG.sql"

rm -rf "$MIRROR_DIR"
sh "$root/stubs/UpdateMirror/build.sh" "$MIRROR_DIR" $1
pkill -f "stubs/UpdateMirror/serve.py" || true
pkill -f "stubs/ReportService/server.py" || true
nohup /usr/bin/python3 "$root/stubs/UpdateMirror/serve.py" "$MIRROR_DIR" 2121 >/tmp/tordarix-mirror.log 2>&1 &
nohup /usr/bin/python3 "$root/stubs/ReportService/server.py" "$REPORT_FILE" 5080 >/tmp/tordarix-report.log 2>&1 &
for port in 2121 5080
do
    for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
