#!/usr/bin/env bash
# Stops what start.sh PORT started: the stand-in's front (by its pid) and the PostgreSQL cluster if start.sh
# had to start it.
#
#   stop.sh PORT
set -uo pipefail
[ $# -eq 1 ] || { echo "usage: stop.sh PORT" >&2; exit 2; }
run=/tmp/sqlserver-standin-$1

if [ -f "$run.pid" ]; then
  pid=$(cat "$run.pid")
  kill "$pid" 2>/dev/null
  for _ in $(seq 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
  rm -f "$run.pid" "$run.log"
fi
if [ -f "$run.cluster" ]; then
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- pg_ctlcluster $(cat "$run.cluster") stop
  else sudo -u postgres pg_ctlcluster $(cat "$run.cluster") stop; fi
  rm -f "$run.cluster"
fi
exit 0
