#!/usr/bin/env bash
# Instala, compila a solução e roda todos os testes.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
dotnet build ObroLor.Backoffice.sln -nologo -v q
saida=$(mktemp)
status=0
dotnet test tests/ObroLor.Backoffice.Tests/ObroLor.Backoffice.Tests.csproj --no-build -nologo --logger "console;verbosity=normal" | tee "$saida" || status=$?
# Linha de resumo simples: "N passed, N failed".
echo "$(grep -oP '^\s*Passed: \K[0-9]+' "$saida" || echo 0) passed, $(grep -oP '^\s*Failed: \K[0-9]+' "$saida" || echo 0) failed"
rm -f "$saida"
exit $status
