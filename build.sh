#!/usr/bin/env bash
# Builds every project (VallaVo, VallaVoSafeBrowser, the stand-ins and the tests).
set -e
cd "$(dirname "$0")"
# The Win32 stand-in library (see stubs/Win32/win32.c).
mkdir -p stubs/Win32/bin
gcc -shared -fPIC -O2 -o stubs/Win32/bin/libvallavowin32.so stubs/Win32/win32.c -lgdiplus
for project in VallaVoSafeBrowser/VallaVoSafeBrowser.csproj stubs/Service/NorriRioService.csproj VallaVo/VallaVo.csproj tests/VallaVo.Tests.csproj; do
    dotnet build "$project" -nologo -v q -clp:ErrorsOnly
done
