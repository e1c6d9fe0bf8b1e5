#!/usr/bin/env bash
# Builds every project (VallaVo, VallaVoSafeBrowser, the stand-ins and the tests).
set -e
cd "$(dirname "$0")"
for project in 002_VallaVoSafeBrowser/VallaVoSafeBrowser.csproj stubs/Service/NorriRioService.csproj tests/VallaVo.Tests.csproj; do
    dotnet build "$project" -nologo -v q -clp:ErrorsOnly
done
