#!/usr/bin/env bash
# Sobe o back office em http://127.0.0.1:8080: PostgreSQL e banco obrolor, stand-ins, receptor de
# e-mail, fastcgi-mono-server4 e nginx. Pids e logs ficam em run/; pare tudo com scripts/stop.sh.
set -euo pipefail
cd "$(dirname "$0")/.."
raiz=$(pwd)
export MONO_IOMAP=all
bash scripts/install.sh
bash scripts/stop.sh
mkdir -p run/nginx

# Compila se a dll do site falta ou é mais velha que algum fonte.
dll=ObroLor.Backoffice.Web/src/bin/ObroLor.Backoffice.Web.dll
if [ ! -f $dll ] || [ -n "$(find . \( -name bin -o -name obj -o -name run \) -prune -o \( -name '*.cs' -o -name '*.csproj' \) -newer $dll -print -quit)" ]; then
  dotnet build ObroLor.Backoffice.sln -nologo -v q
  touch -c $dll
fi

# Cria o banco do Web.config a partir dos scripts SQL (ordem de nome), se ainda não existe.
banco=$(grep -o 'Database=[A-Za-z0-9_]*' ObroLor.Backoffice.Web/src/Web.config | cut -d= -f2)
export PGPASSWORD=obrolor
psql="psql -h 127.0.0.1 -U obrolor -v ON_ERROR_STOP=1 -q"
if [ -z "$($psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$banco'")" ]; then
  $psql -d postgres -c "CREATE DATABASE $banco"
  arquivos=(); for f in ObroLor.Backoffice.Data.Repository/sql/*.sql; do arquivos+=(-f "$f"); done
  $psql -1 -d $banco "${arquivos[@]}" || { $psql -d postgres -c "DROP DATABASE $banco"; exit 1; }
fi

# Cada processo grava seu pid em run/<nome>.pid; o nome aparece na linha de comando (stop.sh confere).
iniciar() { nome=$1; shift; setsid "$@" >> run/$nome.log 2>&1 < /dev/null & echo $! > run/$nome.pid; }
iniciar RecargaParceiro python3 stubs/RecargaParceiro/recarga_parceiro.py 8082
iniciar BigPag python3 stubs/BigPag/bigpag.py stubs/BigPag/pagamentos.json 8083
PYTHONUNBUFFERED=1 iniciar aiosmtpd /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:8025
iniciar fastcgi-mono-server4 fastcgi-mono-server4 "/applications=/:$raiz/ObroLor.Backoffice.Web/src" /socket=tcp:127.0.0.1:9000
nginx -p "$raiz/" -e run/nginx-error.log -c config/nginx.conf

# A primeira requisição compila as páginas; espera a tela de login responder.
for i in $(seq 1 120); do
  python3 -c "import urllib.request as u; u.build_opener(u.ProxyHandler({})).open('http://127.0.0.1:8080/Login', timeout=60)" 2>/dev/null && break
  [ "$i" = 120 ] && { echo "O site não respondeu; veja run/fastcgi-mono-server4.log" >&2; exit 1; }
  sleep 1
done
echo "Back office em http://127.0.0.1:8080/ (e-mails em run/aiosmtpd.log; pare com bash scripts/stop.sh)"
