#!/usr/bin/env bash
# Starts the whole program: the SQL Server stand-in (schema and seed on a new database), the BI
# platform stand-in, fastcgi-mono-server4 with the site, and nginx; prints the address; stops them
# all when it ends. RUN_DIR (default run/) holds the database, logs and the nginx config.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=$(realpath -m "${RUN_DIR:-run}")
PORT=${PORT:-8080}; FCGI=${FCGI_PORT:-9000}; SQL=14330; BI=18080
[ "${SKIP_BUILD:-}" = 1 ] || bash build.sh
mkdir -p "$RUN"
SITE=$ROOT/AgentManager/web
pids=()
stop() { kill "${pids[@]}" 2>/dev/null; nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null; wait 2>/dev/null; }
trap stop EXIT
trap 'exit 0' INT TERM
wait_port() { for _ in $(seq 1 100); do (echo >/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.2; done; echo "port $1 did not open" >&2; exit 1; }
mono stubs/SqlServerStandIn/bin/Debug/SqlServerStandIn.exe $SQL "$RUN/agent.db" DAL/sql/schema.sql DAL/sql/seed.sql >"$RUN/sql.log" 2>&1 & pids+=($!)
mono stubs/BiPlatform/bin/Debug/BiPlatform.exe $BI stubs/BiPlatform/players.txt >"$RUN/bi.log" 2>&1 & pids+=($!)
wait_port $SQL; wait_port $BI
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI >"$RUN/fastcgi.log" 2>&1 & pids+=($!)
wait_port $FCGI
sed -e "s#@RUN@#$RUN#g" -e "s#@SITE@#$SITE#g" -e "s#@PORT@#$PORT#g" -e "s#@FCGI@#$FCGI#g" conf/nginx.conf >"$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -p "$RUN"
wait_port $PORT
echo "AgentManager is running at http://127.0.0.1:$PORT/login.aspx (agent / 123456); Ctrl-C stops it"
wait "${pids[0]}"
