#!/usr/bin/env bash
# Builds everything, starts the whole program on a new database (start.sh), runs every test
# under Mono with the xunit console runner, stops the program, and prints "N passed, N failed".
set -e
cd "$(dirname "$0")"
bash build.sh
RUN=$(mktemp -d)
RUN_DIR=$RUN SKIP_BUILD=1 bash start.sh >"$RUN/start.log" 2>&1 &
started=$!
trap 'kill $started 2>/dev/null; wait $started 2>/dev/null' EXIT
for _ in $(seq 1 300); do grep -q "running at" "$RUN/start.log" && break; kill -0 $started 2>/dev/null || break; sleep 0.5; done
grep -q "running at" "$RUN/start.log" || { cat "$RUN"/*.log; exit 1; }
runner=$(dotnet nuget locals global-packages -l | sed 's/^[^/]*//')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
set +e
mono "$runner" tests/bin/Debug/Tests.dll -noshadow | tee "$RUN/xunit.log"
status=${PIPESTATUS[0]}
set -e
summary=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$RUN/xunit.log" | tail -1)
if [ -n "$summary" ]; then
  read -r total errors failed skipped <<<"$(echo "$summary" | grep -Eo '[0-9]+' | tr '\n' ' ')"
  echo "$((total - errors - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
fi
[ "$status" -eq 0 ] || { tail -n 30 "$RUN"/fastcgi.log "$RUN"/sql.log; exit "$status"; }
