#!/usr/bin/env bash
# Starts and stops the whole site on this machine (see README):
#   ./run.sh start   PostgreSQL, the SQL Server stand-in, the site-server stand-in, maildev, Mono and nginx
#   ./run.sh test    builds, starts everything on a fresh database, runs the tests, stops
#   ./run.sh stop
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=${EZ_RUN_DIR:-/tmp/ezticket}
PGBIN=/usr/lib/postgresql/15/bin
export MONO_IOMAP=all

build() {
  dotnet build "$ROOT/src/WebsiteProject.csproj" -nologo -v q
  dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q
  dotnet build "$ROOT/stubs/SiteServer/SiteServer.csproj" -c Release -nologo -v q
}

wait_port() {
  for _ in $(seq 1 120); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done
  echo "port $1 did not open" >&2; return 1
}

start() {
  mkdir -p "$RUN"; chmod 777 "$RUN"
  if [ ! -d "$RUN/pg" ]; then
    su postgres -c "$PGBIN/initdb -D $RUN/pg -A trust -U postgres" > "$RUN/initdb.log"
  fi
  su postgres -c "$PGBIN/pg_ctl -D $RUN/pg -o '-p 5433 -k $RUN -c listen_addresses=' -l $RUN/pg.log -w start" > /dev/null
  nohup dotnet "$ROOT/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" \
    --pg "Host=$RUN;Port=5433;Username=postgres;Database=ezticket" \
    --script "$ROOT/src/App_Data/ezTicket.sql" --port 1433 > "$RUN/sqlserver.log" 2>&1 & echo $! > "$RUN/sqlserver.pid"
  nohup dotnet "$ROOT/stubs/SiteServer/bin/Release/net10.0/SiteServer.dll" --urls http://127.0.0.1:8090 > "$RUN/siteserver.log" 2>&1 & echo $! > "$RUN/siteserver.pid"
  nohup node "$ROOT/node_modules/maildev/bin/maildev" --ip 127.0.0.1 --smtp 1025 --web 1080 \
    --incoming-user sync --incoming-pass sync > "$RUN/maildev.log" 2>&1 & echo $! > "$RUN/maildev.pid"
  wait_port 1433
  nohup fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000 > "$RUN/mono.log" 2>&1 & echo $! > "$RUN/mono.pid"
  sed "s#@ROOT@#$ROOT#g; s#@RUN@#$RUN#g" "$ROOT/nginx.conf" > "$RUN/nginx.conf"
  nginx -c "$RUN/nginx.conf" -p "$RUN"
  wait_port 8080; wait_port 9000; wait_port 8090; wait_port 1080
  curl -s -o /dev/null --max-time 300 http://127.0.0.1:8080/Account/Login || true
  echo "site at http://127.0.0.1:8080/"
}

stop() {
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null || true
  for p in mono maildev siteserver sqlserver; do
    [ -f "$RUN/$p.pid" ] && { pkill -P "$(cat "$RUN/$p.pid")" 2>/dev/null || true; kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true; rm -f "$RUN/$p.pid"; }
  done
  [ -f "$RUN/pg/postmaster.pid" ] && su postgres -c "$PGBIN/pg_ctl -D $RUN/pg -m fast stop" > /dev/null || true
}

case "${1:-}" in
  start) start ;;
  stop) stop ;;
  build) build ;;
  test)
    build
    stop; rm -rf "$RUN"
    start
    trap stop EXIT
    dotnet test "$ROOT/tests/WebsiteProject.Tests.csproj" -nologo
    ;;
  *) echo "usage: $0 start|stop|build|test" >&2; exit 2 ;;
esac
