#!/usr/bin/env bash
# Instala o que o programa precisa (Debian) e deixa o PostgreSQL de pé com o papel da aplicação.
set -euo pipefail
pacotes="mono-complete mono-fastcgi-server4 nginx-light postgresql python3-aiosmtpd"
faltam=""
for p in $pacotes; do
  dpkg -s "$p" >/dev/null 2>&1 || faltam="$faltam $p"
done
if [ -n "$faltam" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $faltam
fi
versao=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$versao" main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='obrolor'\"" | grep -q 1 ||
  su postgres -c "psql -c \"CREATE ROLE obrolor LOGIN CREATEDB PASSWORD 'obrolor'\""
