#!/usr/bin/env bash
# Para os processos que scripts/start.sh subiu, pelos pids em run/ (só se o nome do arquivo ainda
# aparece na linha de comando do processo, para não matar outro que herdou o pid).
cd "$(dirname "$0")/.."
for f in run/*.pid; do
  [ -f "$f" ] || continue
  pid=$(cat "$f")
  if grep -qa "$(basename "$f" .pid)" /proc/$pid/cmdline 2>/dev/null; then
    kill "$pid"
    for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    kill -9 "$pid" 2>/dev/null
  fi
  rm -f "$f"
done
