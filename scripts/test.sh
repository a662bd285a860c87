#!/usr/bin/env bash
# Instala, compila a solução e roda todos os testes.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
dotnet build ObroLor.Backoffice.sln -nologo -v q
dotnet test tests/ObroLor.Backoffice.Tests/ObroLor.Backoffice.Tests.csproj --no-build -nologo --logger "console;verbosity=normal"
